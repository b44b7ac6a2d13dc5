/*
 * Lets the level designer pick road, ground and water textures for the "BackgroundLevel" object,
 * either from a config list of bundled backgrounds or from a file path on disk. Each
 * TextureSelector keeps its current list selection and path text next to the values from the
 * previous frame. DrawGUI writes the user's choices into these fields, and Update compares them
 * with the previous values to decide whether to reapply a texture. EnterState must run first,
 * because it fills the lists and seeds each selection from ld.mTextures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class BgAndTileState : IDisposable, LevelDesigner.ILevelDesignerState
{
	private class TextureSelector : IDisposable
	{
		/// <summary>
		/// Compared by reference with mPreviousSelection to tell whether the list choice changed
		/// since it was last applied.
		/// </summary>
		object mSelection = null;
		object mPreviousSelection = null;
		ArrayList mList = new ArrayList();
		Vector2 mScrollbarPos = new Vector2( 0f, 0f );
		string mName = string.Empty;
		string mTextureName = string.Empty;
		string mPreviousFileName = string.Empty;
		string mFileName = string.Empty;
		
		WWW mFileDownloader = null;
		bool mReloadRequested = false;
		
		Texture2D mTextureLoadedFromFile = null; // We keep a reference to force it to stay in memory
		
		public TextureSelector( string name, string textureName )
		{
			mName = name;
			mTextureName = textureName;
		}
		
		/// <summary>
		/// The previous path is recorded after the texture step, so the next frame can tell whether
		/// the path box was edited or emptied.
		/// </summary>
		public void Update( LevelDesigner ld )
		{
			if ( mFileName.Length == 0 )
			{
				SetSelectedTexture( ld );
			}
			else
			{
				SetTexboxTexture( ld );
			}
			
			mPreviousFileName = mFileName;
		}
		
		/// <summary>
		/// Stores the choice in ld.mTextures under this selector's name. It then drops any texture
		/// loaded from disk and unloads unused assets, so that texture can be released.
		/// </summary>
		private void AssignSelectedTexture( LevelDesigner ld )
		{
			ChangeTexture( mSelection as string, ld );
			ld.mTextures[ mName ] = mSelection as string;
			mPreviousSelection = mSelection;
			
			if ( mTextureLoadedFromFile != null )
			{
				mTextureLoadedFromFile = null;
				Resources.UnloadUnusedAssets();
			}
		}
		
		private void SetSelectedTexture( LevelDesigner ld )
		{
			// Update calls this only when the path box is empty; the list texture is reapplied when
			// the selection changed or the path box was just emptied.
			if ( ( mPreviousSelection != mSelection ) || ( mPreviousFileName.Length != 0 ) )
			{
				AssignSelectedTexture( ld );
			}
		}
		
		private void SetTextureFromFile( )
		{
			if ( ( mReloadRequested ) || ( mPreviousFileName != mFileName ) )
			{
				string path = "file://" + mFileName ;
				mFileDownloader = new WWW( path );
			    while( !mFileDownloader.isDone )
				{
				}
				
				if ( mFileDownloader.texture != null )
				{
					GameObject go = GameObject.Find( "BackgroundLevel" );
					var scale = go.renderer.material.GetTextureScale( mTextureName );
					go.renderer.material.SetTexture( mTextureName, mFileDownloader.texture );
					go.renderer.material.SetTextureScale( mTextureName, scale );
					
					mTextureLoadedFromFile = mFileDownloader.texture;
				}
				
				mFileDownloader.Dispose();
				mFileDownloader = null;
				
				mReloadRequested = false;
			}
		}
		
		/// <summary>
		/// While the typed path names no existing file, the list selection is reapplied on every
		/// frame.
		/// </summary>
		private void SetTexboxTexture( LevelDesigner ld )
		{
			bool fileExists = File.Exists( mFileName );
			
			if ( fileExists )
			{
				SetTextureFromFile();
			}
			else
			{
				AssignSelectedTexture( ld );
			}
		}		
		
		/// <summary>
		/// For mName "Road" and selection "x" this loads "Backgrounds/Road/x". If the load returns
		/// null, the material keeps its current texture.
		/// </summary>
		public void ChangeTexture( string newBG, LevelDesigner ld )
		{
			GameObject go = GameObject.Find( "BackgroundLevel" );
			
			string fileName = "Backgrounds/" + mName + "/" + newBG;
			Texture tex = AssetLoader.Load<Texture>( fileName );
			if ( tex != null )
			{
				go.renderer.material.SetTexture( mTextureName, tex );
			}
		}		
		
		public int DrawGUI( int offsetY, LevelDesigner ld )
		{
			GUI.Label ( new Rect( 0+0, offsetY+0, 140, 20 ), mName + ":" );
			
		 	GUILayout.BeginArea( new Rect( 0+0, offsetY+20, 300, 130 ) );
			mScrollbarPos = GUILayout.BeginScrollView( mScrollbarPos, false, true, GUILayout.Width( 300 ), GUILayout.Height( 100 ) );
			
			mSelection = SelectList.CreateSelectList( mList, mSelection, SelectList.RegStyle, SelectList.SelectedStyle );
						
			GUILayout.EndScrollView();
			
			mFileName = GuiUtils.BuildTextLabelPair("FullPath", mFileName, GUILayout.MaxWidth(235));
			
			GUILayout.EndArea();
			
			// The Reload button appears only once the path has been through an Update unchanged
			// and points to an existing file.
			if ( ( mFileName == mPreviousFileName ) && ( File.Exists( mFileName ) ) )
			{
				if ( GUI.Button( new Rect( 0+250, offsetY+150, 50, 20 ) , "Reload" ) )
				{
					mReloadRequested = true;
				}
			}
			
			// This is a fixed height of 180: a 20 label, the 130 area and 30 for the Reload row.
			// The caller adds it to stack the selectors.
			return (20 + 130 + 30);
		}
		
		/// <summary>
		/// Reads "Configs/BG" + mName + "List" as one entry per non-blank line. The entry equal to
		/// ld.mTextures[mName] becomes both the current and the previous selection, so Update does
		/// not reapply it at once. If no entry matches, the selection keeps its old value.
		/// </summary>
		public void FillList( LevelDesigner ld )
		{
			mList.Clear();
			// read text
			TextAsset ta = AssetLoader.Load<TextAsset>( "Configs/BG" + mName + "List" );
			MemoryStream stream = new MemoryStream(StrToByteArray(ta.text));
			using (StreamReader sr = new StreamReader( stream ))
			{
				string line;
				while ( (line = sr.ReadLine()) != null)
				{
					if ( !string.IsNullOrEmpty( line ) )
					{
						mList.Add( line );
						if ( string.Compare( ld.mTextures[ mName ] as string, line ) == 0 )
						{
							mSelection = line;
							mPreviousSelection = mSelection;
						}
					}
				}
			}
		}
		
		private static byte[] StrToByteArray(string str)
		{
		    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		    return encoding.GetBytes(str);
		}	

		~TextureSelector( )
		{
			Dispose(false);
		}
	
		public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);   
	    }

		/// <summary>
		/// Only an explicit Dispose releases the pending request; the finalizer path does nothing.
		/// </summary>
		private void Dispose( bool disposing )
		{
			if (disposing)
			{
				if ( mFileDownloader != null )
				{
					mFileDownloader.Dispose();
					mFileDownloader = null;
				}
			}			
		}		
	}
	private Vector3 mBGPos = new Vector3();
	/// <summary>
	/// The second argument is the material texture property that the selector writes to.
	/// </summary>
	private TextureSelector mRoad = new TextureSelector( "Road", "_TileTex" );
	private TextureSelector mGround = new TextureSelector( "Ground", "_MainTex" );
	private TextureSelector mWater = new TextureSelector( "Water", "_WaterTex" );
	
	public BgAndTileState()
	{
	}

	public void Update( LevelDesigner ld )
	{
		mRoad.Update( ld );
		mGround.Update( ld );
		mWater.Update( ld );
	}
	
	public void DrawGUI( LevelDesigner ld )
	{
		GUILayout.BeginArea( new Rect( ld.DockingPoint.x + 20, ld.DockingPoint.y + 85 + 5, 900, 550) );
		
		int offsetY = 0;
		// The selectors stack at offsets 0, 180 and 360.
		offsetY += mRoad.DrawGUI( offsetY, ld );
		offsetY += mGround.DrawGUI( offsetY, ld );
		offsetY += mWater.DrawGUI( offsetY, ld );
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea( new Rect( ld.DockingPoint.x + 20, ld.DockingPoint.y + 585 + 20, 180, 150) );
		
		if ( GUILayout.Button ( "Reload Road/Water Mask" ) )
		{
			// Reloads both masks for the level named in ld.mParams.mLevelToLoad.
			LevelElementFactory.LoadMaskFromSVN( "Road", ld.mParams.mLevelToLoad );
			LevelElementFactory.LoadMaskFromSVN( "Water", ld.mParams.mLevelToLoad );
		}
		
		GUILayout.EndArea();
	}
	
	public void EnterState( LevelDesigner ld )
	{
		mRoad.FillList( ld );
		mGround.FillList( ld );
		mWater.FillList( ld );
		mBGPos.x = 512.0f;
		mBGPos.y = -512.0f;
		mBGPos.z = 0.0f;
	}
	
	public void LeaveState( LevelDesigner ld )
	{
	}	
	
	~BgAndTileState( )
	{
		Dispose(false);
	}
	
	public void Dispose()
    {
	    Dispose(true);
	    GC.SuppressFinalize(this);   
    }

	/// <summary>
	/// Each selector is disposed and then set to null, so a second Dispose skips it.
	/// </summary>
	private void Dispose( bool disposing )
	{
		if (disposing)
		{
			if ( mRoad != null )
			{
				mRoad.Dispose();
				mRoad = null;
			}
			if ( mGround != null )
			{
				mGround.Dispose();
				mGround = null;
			}
			if ( mWater != null )
			{
				mWater.Dispose();
				mWater = null;
			}
		}			
	}
}
