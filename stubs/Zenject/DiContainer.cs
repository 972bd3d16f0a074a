// Replacement for the Zenject dependency-injection library: the container, its bindings and the
// reflection injection, written from how the game's installers and [Inject] users call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Zenject {
	/// <summary>Marks the constructor, fields, properties and methods the container fills (public or private).</summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
	public class InjectAttribute : Attribute { }

	public interface IInitializable { void Initialize(); }
	public interface ITickable { void Tick(); }
	public interface ILateDisposable { void LateDispose(); }

	public class ZenjectException : Exception {
		public ZenjectException(string message) : base(message) { }
		public ZenjectException(string message, Exception inner) : base(message, inner) { }
	}

	/// <summary>What is being resolved (MemberType), for which object (ObjectType), in which container.</summary>
	public class InjectContext {
		public DiContainer Container { get; private set; }
		public Type MemberType { get; private set; }
		public Type ObjectType { get; private set; }
		public InjectContext(DiContainer container, Type memberType, Type objectType) { Container = container; MemberType = memberType; ObjectType = objectType; }
	}

	/// <summary>One binding of a contract: from a type (transient or one per concrete type and container), an instance or a method.</summary>
	internal sealed class Binding {
		internal DiContainer owner;
		internal Type contract, concrete;
		internal bool isInstance, single, nonLazy, hasCached;
		internal object instance, cached;
		internal Func<InjectContext, object> method;
		internal Type whenInjectedInto;

		internal bool Matches(Type objectType) { return whenInjectedInto == null || (objectType != null && whenInjectedInto.IsAssignableFrom(objectType)); }

		/// <summary>Whether two bindings hand out the same object (AsSingle of one concrete type, or one instance).</summary>
		internal bool SameAs(Binding other) {
			if (isInstance || other.isInstance) return isInstance && other.isInstance && ReferenceEquals(instance, other.instance);
			return method == null && other.method == null && single && other.single && concrete == other.concrete && owner == other.owner;
		}

		internal object Get(Type objectType) {
			if (isInstance) return instance;
			if (method == null) return single ? owner.Single(concrete) : owner.Instantiate(concrete);
			if (single && hasCached) return cached;
			var made = method(new InjectContext(owner, contract, objectType));
			if (single) { cached = made; hasCached = true; }
			return made;
		}
	}

	/// <summary>The fluent form of Bind: To, FromInstance, FromMethod, FromFactory, FromPrefab, AsSingle, AsTransient, NonLazy, WhenInjectedInto.</summary>
	public class Binder<TContract> {
		readonly List<Binding> bindings;
		internal Binder(List<Binding> bindings) { this.bindings = bindings; }

		Binder<TContract> Each(Action<Binding> change) { foreach (var b in bindings) change(b); return this; }

		public Binder<TContract> To<TConcrete>() where TConcrete : TContract { return Each(b => { b.concrete = typeof(TConcrete); b.isInstance = false; b.method = null; }); }
		public Binder<TContract> FromInstance(TContract instance) { return Each(b => { b.isInstance = true; b.instance = instance; b.method = null; }); }
		public Binder<TContract> FromMethod(Func<InjectContext, TContract> method) { return Each(b => { b.isInstance = false; b.method = ctx => method(ctx); }); }
		/// <summary>Each resolve makes a TFactory through the container and returns its Create().</summary>
		public Binder<TContract> FromFactory<TFactory>() where TFactory : IFactory<TContract> {
			return Each(b => { b.isInstance = false; b.method = ctx => ((TFactory)ctx.Container.Instantiate(typeof(TFactory))).Create(); });
		}
		/// <summary>Each resolve copies the prefab through InstantiatePrefab and returns its TContract component (or the GameObject).</summary>
		public Binder<TContract> FromPrefab(UnityEngine.Object prefab) {
			return Each(b => {
				b.isInstance = false;
				b.method = ctx => {
					var go = ctx.Container.InstantiatePrefab(prefab);
					if (typeof(TContract) == typeof(GameObject)) return (TContract)(object)go;
					var c = go.GetComponentInChildren(typeof(TContract));
					if (c == null) throw new ZenjectException("The prefab '" + prefab.name + "' has no component " + DiContainer.Name(typeof(TContract)));
					return (TContract)(object)c;
				};
			});
		}
		public Binder<TContract> AsSingle() { return Each(b => b.single = true); }
		public Binder<TContract> AsTransient() { return Each(b => b.single = false); }
		/// <summary>Resolved as soon as the context's installers have run.</summary>
		public Binder<TContract> NonLazy() { return Each(b => b.nonLazy = true); }
		/// <summary>Only objects of type T (or derived) get this binding; where it applies it wins over plain bindings.</summary>
		public Binder<TContract> WhenInjectedInto<T>() { return Each(b => b.whenInjectedInto = typeof(T)); }
	}

	/// <summary>Injection points of a type, base classes first.</summary>
	internal sealed class InjectInfo {
		static readonly Dictionary<Type, InjectInfo> cache = new Dictionary<Type, InjectInfo>();
		internal ConstructorInfo ctor;
		internal readonly List<MemberInfo> members = new List<MemberInfo>();

		internal static InjectInfo Of(Type type) {
			if (cache.TryGetValue(type, out var info)) return info;
			info = new InjectInfo();
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			var ctors = type.GetConstructors(all);
			info.ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true))
				?? ctors.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault()
				?? ctors.OrderBy(c => c.GetParameters().Length).FirstOrDefault();
			var levels = new List<Type>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType) levels.Insert(0, t);
			var methods = new List<MemberInfo>();
			foreach (var t in levels) {
				foreach (var m in t.GetMembers(all | BindingFlags.DeclaredOnly)) {
					if (!m.IsDefined(typeof(InjectAttribute), true)) continue;
					if (m is FieldInfo || m is PropertyInfo) info.members.Add(m);
					else if (m is MethodInfo) methods.Add(m);
				}
			}
			info.members.AddRange(methods);
			return cache[type] = info;
		}
	}

	/// <summary>
	/// Bindings of contracts to providers, with a parent container asked for what is not bound here.
	/// Resolving DiContainer gives the container doing the injection; List&lt;T&gt; gives every binding of T.
	/// </summary>
	public class DiContainer {
		static readonly List<Type> building = new List<Type>();
		static readonly ConditionalWeakTable<object, object> injected = new ConditionalWeakTable<object, object>();
		readonly List<Binding> bindings = new List<Binding>();
		readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();

		public DiContainer() { }
		public DiContainer(DiContainer parent) { ParentContainer = parent; }
		public DiContainer ParentContainer { get; private set; }

		// --- binding -------------------------------------------------------------------------

		Binder<T> BindTo<T>(IEnumerable<Type> contracts) {
			var list = contracts.Select(c => new Binding { owner = this, contract = c, concrete = typeof(T) }).ToList();
			bindings.AddRange(list);
			return new Binder<T>(list);
		}
		public Binder<T> Bind<T>() { return BindTo<T>(new[] { typeof(T) }); }
		/// <summary>Binds T and every interface T implements; the binder's To/AsSingle apply to all of them.</summary>
		public Binder<T> BindAllInterfacesAndSelf<T>() { return BindTo<T>(typeof(T).GetInterfaces().Concat(new[] { typeof(T) })); }
		public Binder<T> BindInstance<T>(T instance) { return Bind<T>().FromInstance(instance); }
		/// <summary>Makes the signal resolvable: one instance per container.</summary>
		public Binder<TSignal> BindSignal<TSignal>() where TSignal : ISignal { return Bind<TSignal>().AsSingle(); }
		/// <summary>Binds TFactory (one per container); its Create() instantiates TValue through this container.</summary>
		public Binder<TFactory> BindFactory<TValue, TFactory>() where TFactory : Factory<TValue> { return Bind<TFactory>().AsSingle(); }

		// --- resolving -----------------------------------------------------------------------

		public T Resolve<T>() { return (T)Resolve(typeof(T)); }
		public object Resolve(Type type) { return Resolve(type, null); }

		internal object Resolve(Type type, Type objectType) {
			if (type == typeof(DiContainer)) return this;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var element = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				for (var c = this; c != null; c = c.ParentContainer)
					foreach (var b in c.bindings.Where(b => b.contract == element && b.Matches(objectType)).ToArray()) list.Add(b.Get(objectType));
				return list;
			}
			for (var c = this; c != null; c = c.ParentContainer) {
				var found = c.Candidates(type, objectType);
				if (found.Count == 0) continue;
				if (found.Skip(1).Any(b => !b.SameAs(found[0])))
					throw new ZenjectException("Found multiple bindings of " + Name(type) + Into(objectType) + ": " + string.Join(", ", found.Select(Describe)) + Chain());
				return found[0].Get(objectType);
			}
			throw new ZenjectException("Unable to resolve " + Name(type) + Into(objectType) + ": nothing is bound to it in this container or its parents." + Chain());
		}

		/// <summary>This container's bindings of the type for that object: conditional ones that apply win over plain ones.</summary>
		List<Binding> Candidates(Type type, Type objectType) {
			var own = bindings.Where(b => b.contract == type).ToList();
			var conditional = own.Where(b => b.whenInjectedInto != null && b.Matches(objectType)).ToList();
			return conditional.Count > 0 ? conditional : own.Where(b => b.whenInjectedInto == null).ToList();
		}

		internal object Single(Type concrete) {
			if (singletons.TryGetValue(concrete, out var existing)) return existing;
			var made = Instantiate(concrete);
			singletons[concrete] = made;
			return made;
		}

		// --- instantiating and injecting -----------------------------------------------------

		public T Instantiate<T>(params object[] extraArgs) { return (T)Instantiate(typeof(T), extraArgs); }

		/// <summary>Builds the type with its [Inject] (or single public) constructor, then fills its [Inject] members; extra arguments are used first, by type.</summary>
		public object Instantiate(Type type, params object[] extraArgs) {
			if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
				throw new ZenjectException("Cannot instantiate " + Name(type) + ": it is abstract or an interface; bind it To<a concrete type>()." + Chain());
			if (typeof(Component).IsAssignableFrom(type))
				throw new ZenjectException("Cannot instantiate the component " + Name(type) + " with new: bind it FromInstance or FromPrefab." + Chain());
			if (building.Contains(type))
				throw new ZenjectException("Circular dependency: " + string.Join(" -> ", building.Select(Name)) + " -> " + Name(type));
			building.Add(type);
			try {
				var info = InjectInfo.Of(type);
				var used = new bool[extraArgs == null ? 0 : extraArgs.Length];
				object made;
				if (info.ctor == null) made = Activator.CreateInstance(type);
				else {
					var args = info.ctor.GetParameters().Select(p => Argument(p.ParameterType, type, p.HasDefaultValue, p.DefaultValue, extraArgs, used)).ToArray();
					made = Invoke(type, () => info.ctor.Invoke(args));
				}
				InjectMembers(made, info, extraArgs, used);
				return made;
			}
			finally { building.RemoveAt(building.Count - 1); }
		}

		/// <summary>Fills the [Inject] fields, properties and methods of an existing object.</summary>
		public void Inject(object injectable) {
			if (injectable == null) throw new ZenjectException("Cannot inject into null.");
			injected.AddOrUpdate(injectable, this);
			InjectMembers(injectable, InjectInfo.Of(injectable.GetType()), null, new bool[0]);
		}

		/// <summary>Injects a scene MonoBehaviour unless it was injected already (by InstantiatePrefab or another context).</summary>
		internal void InjectOnce(MonoBehaviour behaviour) {
			if (injected.TryGetValue(behaviour, out _)) return;
			if (InjectInfo.Of(behaviour.GetType()).members.Count == 0) return;
			Inject(behaviour);
		}

		public GameObject InstantiatePrefab(UnityEngine.Object prefab) { return InstantiatePrefab(prefab, null); }

		/// <summary>
		/// Copies the prefab (a GameObject or a component of one) with Object.Instantiate and injects every
		/// MonoBehaviour in the copy. When the prefab is an asset, the copy is injected before its Awake/OnEnable.
		/// </summary>
		public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parent) {
			var source = prefab as GameObject ?? (prefab is Component c && c ? c.gameObject : null);
			if (source == null) throw new ZenjectException("InstantiatePrefab needs a GameObject or a component of one, got " + (prefab == null ? "null" : Name(prefab.GetType())) + "." + Chain());
			// An object that is not active in the hierarchy gets no messages when its active flag flips.
			var hold = source.activeSelf && !source.activeInHierarchy;
			GameObject copy;
			if (hold) source.SetActive(false);
			try { copy = UnityEngine.Object.Instantiate(source, parent); }
			finally { if (hold) source.SetActive(true); }
			foreach (var behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true)) Inject(behaviour);
			if (hold) copy.SetActive(true);
			return copy;
		}

		void InjectMembers(object target, InjectInfo info, object[] extraArgs, bool[] used) {
			var type = target.GetType();
			foreach (var member in info.members) {
				if (member is FieldInfo f) f.SetValue(target, Argument(f.FieldType, type, false, null, extraArgs, used));
				else if (member is PropertyInfo p) p.SetValue(target, Argument(p.PropertyType, type, false, null, extraArgs, used));
				else {
					var m = (MethodInfo)member;
					var args = m.GetParameters().Select(x => Argument(x.ParameterType, type, x.HasDefaultValue, x.DefaultValue, extraArgs, used)).ToArray();
					Invoke(type, () => m.Invoke(target, args));
				}
			}
		}

		object Argument(Type needed, Type into, bool optional, object fallback, object[] extraArgs, bool[] used) {
			for (int i = 0; extraArgs != null && i < extraArgs.Length; i++)
				if (!used[i] && needed.IsInstanceOfType(extraArgs[i])) { used[i] = true; return extraArgs[i]; }
			if (optional) {
				try { return Resolve(needed, into); }
				catch (ZenjectException) { return fallback; }
			}
			return Resolve(needed, into);
		}

		static object Invoke(Type type, Func<object> call) {
			try { return call(); }
			catch (TargetInvocationException e) {
				if (e.InnerException is ZenjectException) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw new ZenjectException("Error while building " + Name(type) + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException);
			}
		}

		// --- what the contexts use -----------------------------------------------------------

		/// <summary>Resolves this container's NonLazy bindings.</summary>
		internal void ResolveNonLazy() {
			foreach (var b in bindings.Where(b => b.nonLazy).ToArray()) b.Get(null);
		}

		/// <summary>The distinct objects of this container's own plain bindings of T (not the parents').</summary>
		internal List<T> OwnAll<T>() where T : class {
			var found = new List<T>();
			foreach (var b in bindings.Where(b => b.contract == typeof(T) && b.whenInjectedInto == null).ToArray()) {
				var o = b.Get(null) as T;
				if (o != null && !found.Any(x => ReferenceEquals(x, o))) found.Add(o);
			}
			return found;
		}

		// --- messages ------------------------------------------------------------------------

		internal static string Name(Type t) {
			var name = t.Name;
			if (t.IsGenericType) name = name.Substring(0, name.IndexOf('`') < 0 ? name.Length : name.IndexOf('`')) + "<" + string.Join(", ", t.GetGenericArguments().Select(Name)) + ">";
			return t.IsNested && !t.IsGenericParameter ? Name(t.DeclaringType) + "." + name : name;
		}
		static string Into(Type objectType) { return objectType == null ? "" : " for " + Name(objectType); }
		static string Describe(Binding b) {
			var source = b.isInstance ? "an instance" : b.method != null ? "a method" : Name(b.concrete) + (b.single ? " (AsSingle)" : "");
			return source + (b.whenInjectedInto != null ? " when injected into " + Name(b.whenInjectedInto) : "");
		}
		static string Chain() { return building.Count == 0 ? "" : " While building: " + string.Join(" -> ", building.Select(Name)) + "."; }
	}
}
