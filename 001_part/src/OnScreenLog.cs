/*
 * Routes each message raised by LogManager.Instance.Log, along with the level-load, per-frame and
 * quit callbacks, through a list of Logger implementations. Awake adds a FileLogger, which deletes
 * the old log file and writes a system-info header. Start then destroys the console GUIText
 * objects and subscribes to the log event, or destroys this object if the list is empty. OnScreen
 * shows recent messages and memory statistics in GUIText labels, using the static texture helpers
 * for its estimate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class OnScreenLog : MonoBehaviour {
	/// <summary>
	/// Loggers that each forwarded call reaches, in the order they were added; Start checks whether
	/// it is empty.
	/// </summary>
	List<Logger> mLogger = new List<Logger>();

	/// <summary>
	/// Each implementation receives every log message and the Unity lifecycle calls that the owning
	/// MonoBehaviour forwards.
	/// </summary>
	private interface Logger {
		void HandleLog( string logString, string stackTrace, LogType type );
		void OnLevelWasLoaded( int level );
		void Update();
		void OnApplicationQuit();
	}

	private class OnScreen : Logger {
		GUIText label;
		GUIText labelShadow;

		GUIText labelStat;
		GUIText labelStatShadow;

		/// <summary>
		/// Looks up three objects by name with GameObject.Find, so they must still exist when this
		/// runs; InitLoggers destroys these same objects.
		/// </summary>
		public OnScreen( OnScreenLog osl ) {
			label = osl.gameObject.GetComponent<GUIText>();
			labelShadow = GameObject.Find( "LogConsoleShadow" ).GetComponent<GUIText>();
			labelStat = GameObject.Find( "LogStats" ).GetComponent<GUIText>();
			labelStatShadow = GameObject.Find( "LogStatsShadow" ).GetComponent<GUIText>();

			labelShadow.text = labelStatShadow.text = label.text = labelStat.text = string.Empty;
		}

		/// <summary>
		/// Holds at most the ten most recent prefixed messages, oldest first.
		/// </summary>
		Queue<String> lines = new Queue<string>();

		/// <summary>
		/// Marks the severity with a prefix, so an Error "x" becomes "### x" and an Exception "x"
		/// becomes "[Exception] x".
		/// </summary>
		public void HandleLog( string logString, string stackTrace, LogType type ) {
			switch( type ) {
			case LogType.Error:
				logString = "### " + logString;
				break;

			case LogType.Warning:
				logString = "!!! " + logString;
				break;

			case LogType.Log:
				logString = "--- " + logString;
				break;

			default:
				logString = "[" + type.ToString() + "] " + logString;
				break;
			}

			lines.Enqueue( logString );
			// When an eleventh message arrives, the oldest one is dropped, so the label always
			// shows the latest ten.
			if( lines.Count > 10 ) {
				lines.Dequeue();
			}

			StringBuilder sb = new StringBuilder();
			foreach( string s in lines ) {
				sb.AppendLine( s );
			}

			// The shadow gets the same text as the label so the two draw as one outlined block.
			labelShadow.text = label.text = sb.ToString();
		}

		public void OnLevelWasLoaded( int level ) {
			label.material.color = Color.yellow;
			labelShadow.material.color = Color.black;
			labelStat.material.color = Color.yellow;
			labelStatShadow.material.color = Color.black;
		}

		/// <summary>
		/// The minimum starts at double.MaxValue so the first sample always replaces it.
		/// </summary>
		double maxMemory = 0.0;
		double minMemory = double.MaxValue;
		int maxTexMem = 0;
		public void Update() {
			// Divides by 1048576, so a reading of 52428800 is shown as 50.000.
			double mem = MemoryBinding.AvailableMemory / ( 1024.0 * 1024.0 );
			maxMemory = Math.Max( mem, maxMemory );
			minMemory = Math.Min( mem, minMemory );

			int texMemBytes = OnScreenLog.GetTextureMemory();
			maxTexMem = Math.Max( texMemBytes, maxTexMem );

			// Each {n,8:...} field is right-aligned in eight characters, so the columns line up.
			labelStatShadow.text = labelStat.text = string.Format(
				"Current Free Memory: {0,8:0.000} MB\n" +
				" Lowest Free Memory: {1,8:0.000} MB\n" +
				"Highest Free Memory: {2,8:0.000} MB\n" +
				"\n" +
				"Current Texture Memory: {3,8:0.0} MB\n" +
				"Highest Texture Memory: {4,8:0.0} MB\n",
					mem, minMemory, maxMemory, ( texMemBytes / (1024.0 * 1024.0) ), ( maxTexMem / ( 1024.0 * 1024.0 ) )
				);
		}

		public void OnApplicationQuit() {
		}
	}

	private class FileLogger : Logger {
		/// <summary>
		/// The editor and the player write to different file names in the same save folder.
		/// </summary>
		static readonly string fileName = SaveGames.GameSavePath + ( Application.isEditor ? "/output_log_editor.txt" : "/output_log.txt" );

		/// <summary>
		/// The old log is deleted so each run starts a new file; if deletion fails, the new output
		/// is appended to the old text.
		/// </summary>
		public FileLogger() {
			if( File.Exists( fileName ) ) {
				try {
					File.Delete( fileName );
				} catch( Exception ) {
				}
			}

			LogMachine();
		}

		void LogMachine() {
			StringBuilder sb = new StringBuilder( 200 );
			sb.Append( "Starts: " + DateTime.Now.ToString() );
			sb.Append( "\noperatingSystem: " );
			sb.Append( SystemInfo.operatingSystem );
			sb.Append( "\nsystemMemorySize: " );
			sb.Append( SystemInfo.systemMemorySize );
			sb.Append( "\nprocessorCount: " );
			sb.Append( SystemInfo.processorCount );

			sb.Append( "\ngraphicsDeviceVendor: " );
			sb.Append( SystemInfo.graphicsDeviceVendor );
			sb.Append( "\ngraphicsDeviceName: " );
			sb.Append( SystemInfo.graphicsDeviceName );
			sb.Append( "\ngraphicsDeviceID: " );
			sb.Append( SystemInfo.graphicsDeviceID );
			sb.Append( "\ngraphicsMemorySize: " );
			sb.Append( SystemInfo.graphicsMemorySize );
			sb.Append( "\ngraphicsPixelFillrate: " );
			sb.Append( SystemInfo.graphicsPixelFillrate );
			sb.Append( "\ngraphicsShaderLevel: " );
			sb.Append( SystemInfo.graphicsShaderLevel );

			sb.Append( "\nsupportsImageEffects: " );
			sb.Append( SystemInfo.supportsImageEffects );
			sb.Append( "\nsupportsRenderTextures: " );
			sb.Append( SystemInfo.supportsRenderTextures );
			sb.Append( "\nsupportsShadows: " );
			sb.Append( SystemInfo.supportsShadows );
			sb.Append( "\nsupportsVertexPrograms: " );
			sb.Append( SystemInfo.supportsVertexPrograms );

			sb.Append( "\n-------------------------------------\n\n" );
			AppendText( sb.ToString() );
		}

		/// <summary>
		/// Plain Log entries get no stack trace and end with a blank line. Other types get their
		/// stack trace on the next lines, with each line indented by a tab.
		/// </summary>
		public void HandleLog( string logString, string stackTrace, LogType type ) {
			String output = String.Empty;
			if( type == LogType.Log ) {
				output = string.Format( "{0}: {1} at {2}\n\n", type.ToString(), logString, DateTime.Now.TimeOfDay.ToString() );
			} else {
				output = string.Format( "{0}: {1} at {3}\n\t{2}\n", type.ToString(), logString, stackTrace.Replace( "\n", "\n\t" ), DateTime.Now.TimeOfDay.ToString() );
			}
			AppendText( output );
		}

		public void OnLevelWasLoaded( int level ) {
		}

		public void Update() {
		}

		public void OnApplicationQuit() {
		}

		/// <summary>
		/// Opens and closes the file on each call; any IO exception is swallowed so logging can
		/// never throw into the caller.
		/// </summary>
		void AppendText( string text ) {
			try {
				File.AppendAllText( fileName, text );
			} catch( Exception ) {
			}
		}
	}

	/// <summary>
	/// Removes the GUIText on this object and the three named console objects that OnScreen would
	/// draw into.
	/// </summary>
	void InitLoggers() {
		Destroy( gameObject.GetComponent<GUIText>() );
		Destroy( GameObject.Find( "LogConsoleShadow" ) );
		Destroy( GameObject.Find( "LogStats" ) );
		Destroy( GameObject.Find( "LogStatsShadow" ) );
	}

	/// <summary>
	/// Runs before Start, so the log file is reset and its header written before any message is
	/// subscribed to.
	/// </summary>
	void Awake() {
		mLogger.Add( new FileLogger() );
	}

	void Start() {
		InitLoggers();

		if( mLogger.Count > 0 ) {
			LogManager.Instance.Log += HandleLog;
		} else {
			Destroy( gameObject );
		}
	}

	void HandleLog( string logString, string stackTrace, LogType type ) {
		foreach( Logger log in mLogger ) {
			log.HandleLog( logString, stackTrace, type );
		}
	}

	public void OnLevelWasLoaded( int level ) {
		foreach( Logger log in mLogger ) {
			log.OnLevelWasLoaded( level );
		}
	}

	void Update() {
		foreach( Logger log in mLogger ) {
			log.Update();
		}
	}

	void OnApplicationQuit() {
		foreach( Logger log in mLogger ) {
			log.OnApplicationQuit();
		}
	}

	/// <summary>
	/// Collects the _MainTex of each material on every enabled renderer into sets, so a texture
	/// shared by several materials is counted once. Each texture costs width*height*bits/8, rounded
	/// up. For example, a 256x256 RGBA32 texture is (65536*32+7)/8 = 262144 bytes, and adding a
	/// third gives 349525.
	/// </summary>
	static int GetTextureMemory() {
		UnityEngine.Object[] renderers = UnityEngine.Object.FindObjectsOfType( typeof( Renderer ) );

		HashSet<Texture2D> textures = new HashSet<Texture2D>();
		HashSet<RenderTexture> renderTextures = new HashSet<RenderTexture>();
		int totalTexBytes = 0;
		foreach( UnityEngine.Object o in renderers ) {
			var renderer = o as Renderer;
			if( !renderer.enabled ) continue;

			foreach( var m in renderer.materials ) {
				if( !m.HasProperty( "_MainTex" ) ) continue;

				var tex = m.GetTexture( "_MainTex" );
				var t2d = tex as Texture2D;
				var drt = tex as RenderTexture;

				if( t2d != null ) textures.Add( t2d );
				if( drt != null ) renderTextures.Add( drt );
			}
		}

		// gather memory from unique texture2d's
		foreach( var t2d in textures ) {
			int size = t2d.width * t2d.height;
			// Adding 7 before dividing by 8 rounds partial bytes up, so 3 pixels at 4 bits each
			// (12 bits) count as 2 bytes.
			int bytes = ( size * GetBitsPerPixel( t2d.format ) + 7 ) / 8;

			totalTexBytes += bytes;
		}

		foreach( var drt in renderTextures ) {
			int size = drt.width * drt.height;
			int bytes = ( size * GetBitsPerPixel( drt.format ) + 7 ) / 8;

			totalTexBytes += bytes;
		}

		// accounting for mips in the memory count (not exact)
		totalTexBytes += totalTexBytes / 3;

		return totalTexBytes;
	}

	/// <summary>
	/// Formats that are not listed log an error and return 0, so those textures add nothing to the
	/// total.
	/// </summary>
	static int GetBitsPerPixel( RenderTextureFormat format ) {
		switch( format ) {
		case RenderTextureFormat.ARGB32:
			return 32;

		case RenderTextureFormat.ARGBHalf:
			return 64;

		case RenderTextureFormat.Depth:
			Debug.LogError( "Can't handle Depth render texture" );
			return 0;

		default:
			Debug.LogError( "Unknown texture format: " + format.ToString() );
			return 0;
		}
	}

	/// <summary>
	/// Block-compressed formats return their average bits per pixel, for example 4 for DXT1 and 8
	/// for DXT5.
	/// </summary>
	static int GetBitsPerPixel( TextureFormat format ) {
		switch( format ) {
		case TextureFormat.RGBA32:
		case TextureFormat.ARGB32:
			return 32;

		case TextureFormat.RGB24:
			return 24;

		case TextureFormat.RGB565:
		case TextureFormat.ARGB4444:
			return 16;

		case TextureFormat.Alpha8:
			return 8;

		case TextureFormat.PVRTC_RGBA4:
		case TextureFormat.PVRTC_RGB4:
			return 4;

		case TextureFormat.PVRTC_RGBA2:
			return 2;

		case TextureFormat.PVRTC_RGB2:
			return 2;

		case TextureFormat.DXT5:
			return 8;

		case TextureFormat.DXT1:
		case TextureFormat.ETC_RGB4:
			return 4;

		default:
			Debug.LogError( "Unknown texture format: " + format.ToString() );
			return 0;
		}
	}
}
