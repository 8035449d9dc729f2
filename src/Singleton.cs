using UnityEngine;

namespace LanleTix
{
	public class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		static T instance;

		bool initialized;

		/// <summary>
		/// The live instance; else the one in the scene; else a new one on its own GameObject.
		/// </summary>
		public static T Me
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
					instance.InitOnce();
				}
				return instance;
			}
		}

		protected virtual void Awake()
		{
			instance = (T)this;
			InitOnce();
		}

		void InitOnce()
		{
			if (!initialized)
			{
				initialized = true;
				Init();
			}
		}

		protected virtual void Init()
		{
		}

		protected virtual void ReInit()
		{
		}
	}
}
