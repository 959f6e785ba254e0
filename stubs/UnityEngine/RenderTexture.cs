// Stand-in for the Unity engine (UnityEngine.RenderTexture): the engine can't run here and there is no renderer;
// a render texture is a pixel buffer that a camera or GL.Clear fills and Texture2D.ReadPixels reads.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private static RenderTexture active_;
		private readonly RenderTextureFormat format_;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			Resize(width, height);
			format_ = format;
		}

		public static RenderTexture active
		{
			get { return active_; }
			set { active_ = value; }
		}

		public bool enableRandomWrite { get; set; }

		public RenderTextureFormat format
		{
			get { return format_; }
		}

		public void Release()
		{
		}
	}
}
