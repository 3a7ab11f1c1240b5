// Stand-in for Mono.Android's media classes (Android.Media, Android.Graphics.Bitmap, Android.Provider.ThumbnailKind, Java.Util.Timer).
// The stand-in device has no microphone, speaker or video decoder: a recording is the file named by ZENBENO_MEDIA_AUDIO when set,
// otherwise a short MP4 audio header written to the output file; playing keeps the state a player has; a video thumbnail is a
// small grey JPEG made for a video file that exists (null otherwise, as Android answers for a file it cannot read).
using System;
using System.IO;

namespace Android.Graphics
{
	public class Bitmap : Java.Lang.Object
	{
		// A 1x1 grey JPEG: the frame the stand-in "decodes".
		static readonly byte[] Jpeg = Convert.FromBase64String(
			"/9j/4AAQSkZJRgABAQEASABIAAD/2wBDAP//////////////////////////////////////////////////////////////////////////////////////wgALCAABAAEBAREA/8QAFBABAAAAAAAAAAAAAAAAAAAAAP/aAAgBAQABPxA=");

		public sealed class CompressFormat : Java.Lang.Object
		{
			CompressFormat(string name) { Name = name; }
			public string Name { get; }
			public static readonly CompressFormat Jpeg = new CompressFormat("JPEG");
			public static readonly CompressFormat Png = new CompressFormat("PNG");
			public static readonly CompressFormat Webp = new CompressFormat("WEBP");
		}

		internal Bitmap(int width, int height) { Width = width; Height = height; }
		public int Width { get; }
		public int Height { get; }

		/// <summary>Writes the picture to <paramref name="stream"/> (as JPEG: the only format the app asks for).</summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			stream.Write(Jpeg, 0, Jpeg.Length);
			return true;
		}
	}
}

namespace Android.Provider
{
	public enum ThumbnailKind { MiniKind = 1, FullScreenKind = 2, MicroKind = 3 }
}

namespace Android.Media
{
	public static class ThumbnailUtils
	{
		public static Android.Graphics.Bitmap CreateVideoThumbnail(string filePath, Android.Provider.ThumbnailKind kind)
		{
			if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
				return null;
			return kind == Android.Provider.ThumbnailKind.MicroKind ? new Android.Graphics.Bitmap(96, 96) : new Android.Graphics.Bitmap(512, 384);
		}
	}

	public enum AudioSource { Default = 0, Mic = 1 }
	public enum OutputFormat { Default = 0, ThreeGpp = 1, Mpeg4 = 2, AacAdts = 6 }
	public enum AudioEncoder { Default = 0, AmrNb = 1, Aac = 3 }

	public class MediaRecorder : Java.Lang.Object
	{
		// ftyp box of an MPEG-4 audio file ("M4A "), the recording when no ZENBENO_MEDIA_AUDIO file is given.
		static readonly byte[] Recording = { 0, 0, 0, 24, 102, 116, 121, 112, 77, 52, 65, 32, 0, 0, 0, 0, 77, 52, 65, 32, 105, 115, 111, 109 };

		string outputFile;
		bool recording;

		public void SetAudioSource(AudioSource source) { }
		public void SetOutputFormat(OutputFormat format) { }
		public void SetAudioEncoder(AudioEncoder encoder) { }
		public void SetOutputFile(string path) => outputFile = path;

		public void Prepare()
		{
			if (outputFile == null)
				throw new Java.Lang.Exception("setOutputFile called in an invalid state");
		}

		public void Start() => recording = true;

		public void Stop()
		{
			if (!recording)
				throw new Java.Lang.Exception("stop called in an invalid state");
			recording = false;
			var source = Environment.GetEnvironmentVariable("ZENBENO_MEDIA_AUDIO");
			if (!string.IsNullOrEmpty(source) && File.Exists(source))
				File.Copy(source, outputFile, true);
			else
				File.WriteAllBytes(outputFile, Recording);
		}

		public void Reset() { recording = false; outputFile = null; }
		public void Release() => Reset();
	}

	public class MediaPlayer : Java.Lang.Object
	{
		string source;
		bool prepared;

		public bool IsPlaying { get; private set; }
		/// <summary>Stand-in addition: the file the player was given.</summary>
		public string DataSource => source;

		public void SetDataSource(string path)
		{
			if (!File.Exists(path))
				throw new IOException("setDataSource failed: " + path);
			source = path;
		}

		public void Prepare()
		{
			if (source == null)
				throw new Java.Lang.Exception("prepare called in an invalid state");
			prepared = true;
		}

		public void Start()
		{
			if (!prepared)
				throw new Java.Lang.Exception("start called in an invalid state");
			IsPlaying = true;
		}

		public void Stop()
		{
			IsPlaying = false;
			prepared = false;
		}

		public void Reset() { Stop(); source = null; }
		public void Release() => Reset();
	}
}

namespace Java.Util
{
	public class Timer : Java.Lang.Object { }
}
