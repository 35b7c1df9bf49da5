/*
 * Plots an AnimationCurve into a texture. It copies EmptyTexture into TargetTexture, then sets one
 * green pixel per column, with XFrom to XTo spread across the width and YFrom to YTo across the
 * height. It returns the highest sampled value and where it occurs.
 */
using UnityEngine;

public class DrawAnimationCurve {
	public static string Draw (AnimationCurve SourceCurve, Texture2D EmptyTexture, Texture2D TargetTexture, float XFrom, float XTo, float YFrom, float YTo) {
		float MaxY = 0;
		float MaxX = 0;
		
		for (int x = 0; x <= EmptyTexture.width; x++) {
			for (int y = 0; y <= EmptyTexture.height; y++) {
				Color pixel = EmptyTexture.GetPixel(x,y);
				TargetTexture.SetPixel(x,y,pixel);
			}
		}
		
		float xRange = XTo - XFrom;
		float yRange = YTo - YFrom;
		for (int x = 0; x <= EmptyTexture.width; x++) {
			float xPos = XFrom + x*(xRange / EmptyTexture.width);
			float y = SourceCurve.Evaluate(xPos);
			// This is the pixel row: with height 100, YFrom 0, YTo 200 and y 50 it gives
			// 100/(200/50) = 25.
			float Predix = EmptyTexture.height/(yRange/(y - YFrom));
			
			TargetTexture.SetPixel (x, (int)Predix, Color.green);
			if (y > MaxY) {
				MaxY = y;
				MaxX = xPos;
			}
		}
		
		TargetTexture.Apply();
		// The text holds the peak value and its x, both cut to int. MaxY starts at 0, so a curve
		// that never rises above 0 returns "0 at 0RPM".
		return (int)MaxY + " at " + (int)MaxX + "RPM";
	}
}
