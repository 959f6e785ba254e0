// Stand-in for the Unity engine (UnityEngine.GameObject): the engine can't run here; a scene object keeps its
// components, and every object made with a name goes into the scene so that Find can answer it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private static readonly List<GameObject> scene_ = new List<GameObject>();
		internal readonly List<Component> components_ = new List<Component>();

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			components_.Add(new Transform { gameObject_ = this });
			if (inScene)
			{
				lock (scene_)
				{
					scene_.Add(this);
				}
			}
		}

		internal static GameObject[] SceneObjects()
		{
			lock (scene_)
			{
				return scene_.ToArray();
			}
		}

		public static GameObject Find(string name)
		{
			lock (scene_)
			{
				return scene_.Find(o => o.name == name);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject_ = this;
			lock (components_)
			{
				components_.Add(component);
			}
			if (component is MonoBehaviour behaviour)
			{
				StandIn.Host.Send(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>()
		{
			lock (components_)
			{
				foreach (Component c in components_)
				{
					if (c is T found)
					{
						return found;
					}
				}
			}
			return default(T);
		}

		internal Component[] Components()
		{
			lock (components_)
			{
				return components_.ToArray();
			}
		}

		internal void RemoveComponent(Component component)
		{
			lock (components_)
			{
				components_.Remove(component);
			}
		}

		internal override void DestroyNow()
		{
			if (destroyed_)
			{
				return;
			}
			lock (scene_)
			{
				scene_.Remove(this);
			}
			foreach (Component c in Components())
			{
				c.DestroyNow();
			}
			base.DestroyNow();
		}

		internal override Object Clone()
		{
			GameObject copy = new GameObject(name + "(Clone)", true);
			copy.components_.Clear();
			foreach (Component c in Components())
			{
				Component cc = (Component)c.Clone();
				cc.name = c.name;
				cc.gameObject_ = copy;
				copy.components_.Add(cc);
			}
			return copy;
		}
	}
}
