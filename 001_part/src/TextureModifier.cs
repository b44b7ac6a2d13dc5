/*
 * Replaces a material's main texture with a copy, so the original asset is left unchanged. The
 * copy's colours are overwritten with a one-pixel black-and-white pattern, and the source alpha is
 * kept only when asked.
 */
using UnityEngine;

public class TextureModifier
{
	public enum Pattern
	{
		Checker = 0,
		MosquitoNet = 1,
		VerticalLines = 2,
		HorizontalLines = 3,
	}
	
	public static void ApplyCheckerPattern( Material mat, Pattern pattern, bool preserveAlpha )
	{			
		Texture2D tex = mat.mainTexture as Texture2D;

		Color[] pixels = tex.GetPixels();

		tex = (Texture2D)UnityEngine.Object.Instantiate( tex );

		for( int i = 0; i < pixels.Length; i++ )
		{
			// Pixels come in row-major order, so with width 4, index 6 falls at row 1, column 2.
			int row = i / tex.width;
			int column = i % tex.width;
			
			switch( pattern )
			{
				case Pattern.Checker :	
				
					pixels[i].r = pixels[i].g = pixels[i].b = ( ( row + column ) & 1 ) == 0 ? 1 : 0;	
					
					break;
				
				case Pattern.MosquitoNet :

					// MosquitoNet leaves odd-parity pixels as they are and paints the rest white
					// on even rows and black on odd rows.
					if( ( ( row + column ) & 1 ) != 0 )						
						break;

					pixels[i].r = pixels[i].g = pixels[i].b = ( ( row ) & 1 ) == 0 ? 1 : 0;						
					
					break;
				
				case Pattern.VerticalLines :

					pixels[i].r = pixels[i].g = pixels[i].b = ( ( column ) & 1 ) == 0 ? 1 : 0;						
					
					break;
				
				case Pattern.HorizontalLines :

					pixels[i].r = pixels[i].g = pixels[i].b = ( ( row ) & 1 ) == 0 ? 1 : 0;						
					
					break;
			}
			
			if( !preserveAlpha )
			{
				pixels[i].a = 1;
			}
		}
		
		tex.SetPixels(pixels);
		tex.Apply();
		
		mat.mainTexture = tex;
	}
}
