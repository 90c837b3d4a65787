// Stand-in for Zenject (Extenject), which NuGet does not serve: a small container with the binding
// calls LevelContext makes, [Inject] on fields and methods, and a SceneContext that runs its
// installers and drives IInitializable, ITickable and IDisposable, as DESIGN.md describes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class InjectAttribute : Attribute { }

    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }

    public sealed class Binding
    {
        internal Type[] Contracts;
        internal Type Concrete;
        internal object Instance;
        internal object[] Arguments = Array.Empty<object>();
        internal bool Eager;

        /// <summary>
        /// This call has no effect, because Get keeps every created instance on its binding, so
        /// every binding acts as a single. In Zenject, a binding without AsSingle creates a new
        /// instance for each resolve.
        /// </summary>
        public Binding AsSingle() => this;

        public Binding NonLazy()
        {
            Eager = true;
            return this;
        }

        public Binding WithArguments(params object[] args)
        {
            Arguments = args;
            return this;
        }
    }

    public sealed class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        readonly List<Binding> _bindings = new();

        internal IReadOnlyList<Binding> Bindings => _bindings;

        /// <summary>Binds the type and every interface it has to one single.</summary>
        public Binding BindInterfacesAndSelfTo<T>() =>
            Add(new Binding { Concrete = typeof(T), Contracts = typeof(T).GetInterfaces().Prepend(typeof(T)).ToArray() });

        public Binding BindInstance<T>(T instance) =>
            Add(new Binding { Concrete = typeof(T), Contracts = new[] { typeof(T) }, Instance = instance });

        Binding Add(Binding binding)
        {
            _bindings.Add(binding);
            return binding;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        /// <summary>
        /// The first matching binding wins, and a missing one throws an InvalidOperationException,
        /// unlike Zenject, which throws a ZenjectException both when nothing matches and when
        /// several bindings match.
        /// </summary>
        internal object Resolve(Type type) =>
            Get(_bindings.FirstOrDefault(b => b.Contracts.Contains(type))
                ?? throw new InvalidOperationException($"Unable to resolve '{type}': nothing is bound to it"));

        internal object Get(Binding binding) => binding.Instance ??= Create(binding);

        /// <summary>Each constructor parameter takes the first unused argument of its type, else its binding.</summary>
        object Create(Binding binding)
        {
            var constructor = binding.Concrete.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var unused = binding.Arguments.ToList();
            var args = constructor.GetParameters().Select(p =>
            {
                int index = unused.FindIndex(p.ParameterType.IsInstanceOfType);
                if (index < 0) return Resolve(p.ParameterType);
                var arg = unused[index];
                unused.RemoveAt(index);
                return arg;
            }).ToArray();
            return constructor.Invoke(args);
        }

        /// <summary>Fills the [Inject] fields and calls the [Inject] methods, private ones too.</summary>
        public void Inject(object target)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(Members).Where(f => f.IsDefined(typeof(InjectAttribute))))
                    field.SetValue(target, Resolve(field.FieldType));
                foreach (var method in type.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute))))
                    method.Invoke(target, method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
        }
    }

    /// <summary>Holds the scene's installers; joins the scene's services and behaviours on Awake.</summary>
    public sealed class SceneContext : MonoBehaviour
    {
        [SerializeField] private List<MonoInstaller> _monoInstallers = new();

        public DiContainer Container { get; } = new();

        private void Awake()
        {
            foreach (var installer in _monoInstallers) installer.Install(Container);
            var drivenTypes = new[] { typeof(IInitializable), typeof(ITickable), typeof(IDisposable) };
            foreach (var binding in Container.Bindings.Where(b => b.Eager || b.Contracts.Intersect(drivenTypes).Any()).ToList())
                Container.Get(binding);
            foreach (var behaviour in Engine.All<MonoBehaviour>()) Container.Inject(behaviour);
        }

        private void Start()
        {
            foreach (var service in Singles<IInitializable>()) service.Initialize();
        }

        private void Update()
        {
            foreach (var service in Singles<ITickable>()) service.Tick();
        }

        private void OnDestroy()
        {
            foreach (var service in Singles<IDisposable>()) service.Dispose();
        }

        private List<T> Singles<T>() => Container.Bindings.Select(b => b.Instance).OfType<T>().ToList();
    }
}
