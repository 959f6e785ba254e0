// Stand-in for the Unity engine (UnityEngine.GL): the engine can't run here and there is no renderer; immediate
// drawing is accepted and not drawn, and Clear fills the active render texture.
namespace UnityEngine
{
	public sealed class GL
	{
		public const int TRIANGLES = 4;

		private GL()
		{
		}

		public static void Begin(int mode) { }

		public static void End() { }

		public static void PushMatrix() { }

		public static void PopMatrix() { }

		public static void LoadPixelMatrix() { }

		public static void Viewport(Rect pixelRect) { }

		public static void Color(Color c) { }

		public static void TexCoord2(float x, float y) { }

		public static void Vertex3(float x, float y, float z) { }

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
			RenderTexture target = RenderTexture.active;
			if (clearColor && target != null)
			{
				target.Fill(backgroundColor);
			}
		}
	}
}
