// Stand-in for the Unity engine (UnityEngine.Graphics): the engine can't run here and there is no renderer; a
// mesh handed to draw is accepted and not drawn.
namespace UnityEngine
{
	public sealed class Graphics
	{
		private Graphics()
		{
		}

		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
		{
		}
	}
}
