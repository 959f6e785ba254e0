// Stand-in for the Unity engine (UnityEngine.Object): the engine can't run here; this is the base of every engine
// object, with Unity's null comparison (a destroyed object equals null) and Destroy/Instantiate on the scene.
using System;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed_;

		public string name { get; set; }

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj is null)
			{
				return;
			}
			if (t > 0f)
			{
				Task.Delay(TimeSpan.FromSeconds(t)).ContinueWith(_ => obj.DestroyNow());
				return;
			}
			obj.DestroyNow();
		}

		internal virtual void DestroyNow()
		{
			destroyed_ = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			return (T)original.Clone();
		}

		internal virtual Object Clone()
		{
			Object copy = (Object)MemberwiseClone();
			copy.name = name + "(Clone)";
			return copy;
		}

		private static bool IsNull(Object o)
		{
			return o is null || o.destroyed_;
		}

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y))
			{
				return IsNull(x) && IsNull(y);
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			return (other == null || o != null) && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return (name ?? "") + " (" + GetType().FullName + ")";
		}
	}
}
