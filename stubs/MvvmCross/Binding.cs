// Replacement of MvvmCross's fluent bindings and value converters (package MvvmCross, not served
// here). A fluent binding becomes a Xamarin.Forms binding of the target's bindable property to the
// path on the owner's view model; a converter named in WithConversion is found in the registry that
// the setup fills with the app's IMvxValueConverter classes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using MvvmCross.Converters;
using Xamarin.Forms;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;
        /// <summary>A converter that does not say how to convert back sends nothing back to the view model.</summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Xamarin.Forms.Binding.DoNothing;
    }

    public static class MvxValueConverterRegistry
    {
        static readonly Dictionary<string, IMvxValueConverter> Converters = new Dictionary<string, IMvxValueConverter>();

        /// <summary>Registers each converter class of the assembly under its name less "ValueConverter" or "Converter".</summary>
        public static void Fill(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && typeof(IMvxValueConverter).IsAssignableFrom(t)
                         && t.GetConstructor(Type.EmptyTypes) != null))
            {
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                    if (type.Name.EndsWith(suffix, StringComparison.Ordinal))
                    {
                        Converters[type.Name.Substring(0, type.Name.Length - suffix.Length)] = (IMvxValueConverter)Activator.CreateInstance(type);
                        break;
                    }
            }
        }

        public static IMvxValueConverter Find(string name) =>
            Converters.TryGetValue(name, out var converter) ? converter : throw new KeyNotFoundException("No value converter named " + name);
    }
}

namespace MvvmCross.Binding
{
    public enum MvxBindingMode { Default, TwoWay, OneWay, OneTime, OneWayToSource }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContextOwner
    {
        /// <summary>The view model that the owner's fluent bindings read.</summary>
        object DataContext { get; }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        static readonly ConditionalWeakTable<IMvxBindingContextOwner, List<Action>> Applied = new ConditionalWeakTable<IMvxBindingContextOwner, List<Action>>();

        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget owner)
            where TOwningTarget : class, IMvxBindingContextOwner =>
            new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>(owner);

        public static void ClearAllBindings(this IMvxBindingContextOwner owner)
        {
            var removers = Applied.GetOrCreateValue(owner);
            foreach (var remove in removers) remove();
            removers.Clear();
        }

        internal static void Remember(IMvxBindingContextOwner owner, Action remove) => Applied.GetOrCreateValue(owner).Add(remove);
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> : IDisposable where TOwningTarget : class, IMvxBindingContextOwner
    {
        readonly TOwningTarget _owner;
        readonly List<MvxFluentBindingDescription> _descriptions = new List<MvxFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner)
        {
            _owner = owner;
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget);
            _descriptions.Add(description);
            return description;
        }

        public void Apply()
        {
            foreach (var description in _descriptions)
                MvxBindingContextOwnerExtensions.Remember(_owner, description.Apply(_owner.DataContext));
            _descriptions.Clear();
        }

        public void Dispose() { }
    }

    public abstract class MvxFluentBindingDescription
    {
        protected object Target;
        protected string TargetProperty;
        protected string SourcePath = "";
        protected IMvxValueConverter Converter;
        protected object ConverterParameter;
        protected object FallbackValue;
        protected MvvmCross.Binding.MvxBindingMode BindingMode;

        /// <summary>Binds and returns what undoes it.</summary>
        internal Action Apply(object source)
        {
            var property = Target.GetType().GetField(TargetProperty + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty;
            var converter = Converter == null ? null : new ConverterAdapter(Converter);
            if (Target is BindableObject bindable && property != null)
            {
                var binding = new Xamarin.Forms.Binding(SourcePath, ToFormsMode(BindingMode), converter, ConverterParameter, source: source);
                if (FallbackValue != null) binding.FallbackValue = FallbackValue;
                bindable.SetBinding(property, binding);
                return () => bindable.RemoveBinding(property);
            }
            // A plain property: follow the source's changes one way.
            var targetProperty = Target.GetType().GetProperty(TargetProperty) ?? throw new MissingMemberException(Target.GetType().Name, TargetProperty);
            void Update()
            {
                var value = ReadPath(source, SourcePath);
                if (converter != null) value = converter.Convert(value, targetProperty.PropertyType, ConverterParameter, CultureInfo.CurrentUICulture);
                targetProperty.SetValue(Target, value ?? FallbackValue);
            }
            // Only a change naming the path's first property, or a change naming none, refreshes
            // the value, and nested objects are not watched. For a path such as A.B, a change
            // raised by the object in A goes unseen, whereas MvvmCross listens at each step of the
            // path.
            PropertyChangedEventHandler handler = (s, e) => { if (string.IsNullOrEmpty(e.PropertyName) || SourcePath.Split('.')[0] == e.PropertyName) Update(); };
            if (source is INotifyPropertyChanged notify) notify.PropertyChanged += handler;
            Update();
            return () => { if (source is INotifyPropertyChanged n) n.PropertyChanged -= handler; };
        }

        static object ReadPath(object source, string path)
        {
            foreach (var name in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
                source = source?.GetType().GetProperty(name)?.GetValue(source);
            return source;
        }

        static Xamarin.Forms.BindingMode ToFormsMode(MvvmCross.Binding.MvxBindingMode mode)
        {
            switch (mode)
            {
                case MvvmCross.Binding.MvxBindingMode.TwoWay: return Xamarin.Forms.BindingMode.TwoWay;
                case MvvmCross.Binding.MvxBindingMode.OneWay: return Xamarin.Forms.BindingMode.OneWay;
                case MvvmCross.Binding.MvxBindingMode.OneTime: return Xamarin.Forms.BindingMode.OneTime;
                case MvvmCross.Binding.MvxBindingMode.OneWayToSource: return Xamarin.Forms.BindingMode.OneWayToSource;
                // MvvmCross binds a bindable property both ways unless told otherwise.
                default: return Xamarin.Forms.BindingMode.TwoWay;
            }
        }

        protected static string PathOf(LambdaExpression expression)
        {
            var names = new List<string>();
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            while (body is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                body = member.Expression;
            }
            return string.Join(".", names);
        }

        sealed class ConverterAdapter : IValueConverter
        {
            readonly IMvxValueConverter _converter;
            public ConverterAdapter(IMvxValueConverter converter) { _converter = converter; }
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => _converter.Convert(value, targetType, parameter, culture);
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => _converter.ConvertBack(value, targetType, parameter, culture);
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : MvxFluentBindingDescription where TTarget : class
    {
        public MvxFluentBindingDescription(TTarget target)
        {
            Target = target;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            TargetProperty = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath)
        {
            TargetProperty = PathOf(targetPropertyPath);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            SourcePath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            SourcePath = PathOf(sourceProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null) =>
            WithConversion(MvxValueConverterRegistry.Find(converterName), converterParameter);

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            Converter = converter;
            ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithFallback(object fallback)
        {
            FallbackValue = fallback;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Mode(MvvmCross.Binding.MvxBindingMode mode)
        {
            BindingMode = mode;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneWay() => Mode(MvvmCross.Binding.MvxBindingMode.OneWay);
        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() => Mode(MvvmCross.Binding.MvxBindingMode.TwoWay);
        public MvxFluentBindingDescription<TTarget, TSource> OneTime() => Mode(MvvmCross.Binding.MvxBindingMode.OneTime);
    }
}
