// Stand-in for Unity's assets and media: text assets, textures with real pixels (PNG through
// ImageSharp), sprites, a camera that renders nothing (no renderer), canvas, animator, an audio
// source that prints what it plays (the speaker), and WWW fetching a URL with HttpClient.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// Pivot and pixelsPerUnit are dropped; Unity's sprite keeps them.
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public enum TextureFormat
	{
		RGBA32,
		RGB24
	}

	public class Texture2D : Object
	{
		Image<Rgba32> _image;

		public Texture2D(int width, int height)
		{
			_image = new Image<Rgba32>(width, height);
		}

		/// <summary>
		/// Format and mip chain are ignored, so the image is always RGBA32 with no mipmaps, unlike
		/// Unity, which honours both.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
		{
		}

		public int width
		{
			get { return _image.Width; }
		}

		public int height
		{
			get { return _image.Height; }
		}

		// Unity counts rows from the bottom.
		public void SetPixel(int x, int y, Color color)
		{
			_image[x, height - 1 - y] = new Rgba32(color.r, color.g, color.b, color.a);
		}

		// Nothing is rendered, so the picture read is the render texture's blank black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
			{
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
					SetPixel(destX + x, destY + y, Color.black);
			}
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream stream = new MemoryStream();
			_image.SaveAsPng(stream);
			return stream.ToArray();
		}

		public bool LoadImage(byte[] data)
		{
			try
			{
				_image = Image.Load<Rgba32>(data);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class RenderTexture : Object
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
		}
	}

	public class Camera : Behaviour
	{
		public Rect pixelRect;
		public RenderTexture targetTexture;

		public void Render()
		{
		}
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay,
		ScreenSpaceCamera
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class WWW
	{
		static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> _task;

		public WWW(string url)
		{
			try
			{
				_task = _client.GetByteArrayAsync(url);
			}
			catch (Exception e)
			{
				_task = Task.FromException<byte[]>(e);
			}
		}

		public bool isDone
		{
			get { return _task.IsCompleted; }
		}

		public string error
		{
			get { return _task.IsCompletedSuccessfully ? null : _task.Exception.GetBaseException().Message; }
		}

		public byte[] bytes
		{
			get { return _task.Result; }
		}
	}
}
