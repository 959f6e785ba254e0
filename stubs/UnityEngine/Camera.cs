// Stand-in for the Unity engine (UnityEngine.Camera): the engine can't run here and there is no renderer; Render
// clears the target texture as asked and sends OnPostRender to the scripts beside the camera, as Unity does.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float depth { get; set; }

		public float orthographicSize { get; set; }

		public RenderTexture targetTexture { get; set; }

		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public Color backgroundColor { get; set; }

		public void Render()
		{
			RenderTexture target = targetTexture;
			RenderTexture before = RenderTexture.active;
			if (target != null && clearFlags == CameraClearFlags.SolidColor)
			{
				target.Fill(backgroundColor);
			}
			RenderTexture.active = target;
			try
			{
				if (gameObject != null)
				{
					foreach (Component c in gameObject.Components())
					{
						if (c is MonoBehaviour behaviour)
						{
							StandIn.Host.Send(behaviour, "OnPostRender");
						}
					}
				}
			}
			finally
			{
				RenderTexture.active = before;
			}
		}
	}
}
