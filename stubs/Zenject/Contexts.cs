// Replacement for the Zenject dependency-injection library: installers and the project and scene
// contexts that run them, inject the scene and drive IInitializable, ITickable and IDisposable.
//
// Host-facing entry points:
// - ProjectContext.Install(params object[] installers): once, before the first scene load. Takes
//   ScriptableObjectInstaller instances (ScriptableObject.CreateInstance, fields filled), MonoInstaller
//   components (on a GameObject the host made) and Action<DiContainer> for bindings of the host's own;
//   runs them in that order of kinds (each kind in the listed order), resolves NonLazy bindings and
//   calls Initialize at once. Its container (ProjectContext.Instance.Container) lives for the whole run;
//   its ITickables tick every frame from a DontDestroyOnLoad object named "ProjectContext".
// - SceneContext: a component the scene's build (the action given to SceneManager.Register) adds to a
//   GameObject, best the scene's first one, filling ScriptableObjectInstallers and MonoInstallers there.
//   EngineLoop.Load runs its Awake once the whole scene is built: it makes a container whose parent is the
//   project container, runs the ScriptableObjectInstallers then the MonoInstallers in the listed order
//   (each MonoInstaller is injected just before its InstallBindings), injects every MonoBehaviour of the
//   scene's root objects that has [Inject] members, resolves NonLazy bindings and collects the bound
//   IInitializable/ITickable/IDisposable/ILateDisposable. Initialize runs in its Start (the first frame,
//   after every Awake of the scene), Tick in its Update, Dispose then LateDispose in its OnDestroy (the
//   scene's unload). Run() does the Awake part by hand for a context not made by a scene load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject {
	public class MonoInstaller : MonoBehaviour {
		protected DiContainer Container { get; private set; }
		public virtual void InstallBindings() { }
		internal void Install(DiContainer container) {
			Container = container;
			container.Inject(this);
			InstallBindings();
		}
	}

	public class ScriptableObjectInstaller : ScriptableObject {
		protected DiContainer Container { get; private set; }
		public virtual void InstallBindings() { }
		internal void Install(DiContainer container) {
			Container = container;
			container.Inject(this);
			InstallBindings();
		}
	}

	public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }

	/// <summary>Runs a context's installers and the lifetime interfaces of its own bindings.</summary>
	internal sealed class Kernel {
		readonly DiContainer container;
		List<IInitializable> initializables = new List<IInitializable>();
		List<ITickable> tickables = new List<ITickable>();
		List<IDisposable> disposables = new List<IDisposable>();
		List<ILateDisposable> lateDisposables = new List<ILateDisposable>();
		bool initialized, disposed;

		internal Kernel(DiContainer container) { this.container = container; }

		internal static void Install(DiContainer container, IEnumerable<object> installers) {
			var list = installers.Where(x => x != null).ToList();
			foreach (var x in list)
				if (!(x is ScriptableObjectInstaller || x is MonoInstaller || x is Action<DiContainer>))
					throw new ZenjectException("Not an installer: " + x.GetType().Name + " (give ScriptableObjectInstaller, MonoInstaller or Action<DiContainer>).");
			foreach (var so in list.OfType<ScriptableObjectInstaller>()) so.Install(container);
			foreach (var mono in list.OfType<MonoInstaller>()) mono.Install(container);
			foreach (var action in list.OfType<Action<DiContainer>>()) action(container);
		}

		/// <summary>Resolves NonLazy bindings and the bound lifetime interfaces.</summary>
		internal void Collect() {
			container.ResolveNonLazy();
			initializables = container.OwnAll<IInitializable>();
			tickables = container.OwnAll<ITickable>();
			disposables = container.OwnAll<IDisposable>();
			lateDisposables = container.OwnAll<ILateDisposable>();
		}

		internal void Initialize() {
			if (initialized) return;
			initialized = true;
			foreach (var x in initializables) Guard(x.Initialize);
		}
		internal void Tick() {
			if (!initialized || disposed) return;
			foreach (var x in tickables.ToArray()) Guard(x.Tick);
		}
		internal void Dispose() {
			if (disposed) return;
			disposed = true;
			foreach (var x in disposables) Guard(x.Dispose);
			foreach (var x in lateDisposables) Guard(x.LateDispose);
		}
		static void Guard(Action call) {
			try { call(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	/// <summary>The container of the whole run, kept across scenes; parent of every scene's container.</summary>
	public class ProjectContext : MonoBehaviour {
		static ProjectContext instance;
		Kernel kernel;
		bool installed;

		public DiContainer Container { get; private set; }
		/// <summary>The project context, made (empty, on a DontDestroyOnLoad object) on first use.</summary>
		public static ProjectContext Instance {
			get {
				if (instance == null) {
					var go = new GameObject("ProjectContext");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<ProjectContext>();
					instance.Container = new DiContainer();
					instance.kernel = new Kernel(instance.Container);
				}
				return instance;
			}
		}

		/// <summary>Installs the project's bindings (once per run, before the first scene), then resolves NonLazy and calls Initialize.</summary>
		public static DiContainer Install(params object[] installers) {
			var context = Instance;
			if (context.installed) throw new ZenjectException("ProjectContext.Install was called twice: the project container is installed once per run.");
			context.installed = true;
			Kernel.Install(context.Container, installers);
			context.kernel.Collect();
			context.kernel.Initialize();
			return context.Container;
		}

		void Update() { kernel?.Tick(); }
		void OnDestroy() {
			kernel?.Dispose();
			if (ReferenceEquals(instance, this)) instance = null;
		}
	}

	/// <summary>A scene's container (child of the project's) with its installers; see the file's head.</summary>
	public class SceneContext : MonoBehaviour {
		public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();
		public List<MonoInstaller> MonoInstallers = new List<MonoInstaller>();
		Kernel kernel;

		public DiContainer Container { get; private set; }

		void Awake() { Run(); }

		/// <summary>Installs, injects the scene and resolves NonLazy bindings; once (Awake calls it).</summary>
		public void Run() {
			if (Container != null) return;
			Container = new DiContainer(ProjectContext.Instance.Container);
			kernel = new Kernel(Container);
			Kernel.Install(Container, ScriptableObjectInstallers.Cast<object>().Concat(MonoInstallers));
			foreach (var root in EngineLoop.SceneRoots())
				foreach (var behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
					if (!(behaviour is MonoInstaller || behaviour is SceneContext || behaviour is ProjectContext)) Container.InjectOnce(behaviour);
			kernel.Collect();
		}

		void Start() { kernel?.Initialize(); }
		void Update() { kernel?.Tick(); }
		void OnDestroy() { kernel?.Dispose(); }
	}
}
