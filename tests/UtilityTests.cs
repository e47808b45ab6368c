/*
 * Checks that the device flags and scales follow Screen's size, and that scaledRectAtCenter
 * centres a rect on its point before scaling it.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilityTests {
	[Fact]
	public void DeviceAndScaleFollowTheScreen()
	{
		Screen.width = 480;
		Screen.height = 320;
		Utility.determineDeviceByDimensions();
		Assert.True(Utility.isPhone && !Utility.isTablet);
		Assert.Equal(new Rect(84, 9, 132, 32), Utility.scaledRectAtCenter(150, 25, 132, 32));
		Screen.width = 1024;
		Screen.height = 768;
		Utility.determineDeviceByDimensions();
		Assert.True(Utility.isTablet && !Utility.isPhone);
		Rect rect = Utility.scaledRectAtCenter(150, 25, 132, 32);
		// At 1024 x 768 the scales are 2.1333 and 2.4, so 84 becomes 179.2 and 9 becomes 21.6.
		Assert.Equal(new[] { 179.2, 21.6, 281.6, 76.8 }, new double[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => Math.Abs(a - b) < 0.001);
	}
}
