/*
 * Two Metalama aspects add property-change notification to classes: NotifyAll rewrites every
 * public settable property of a type, while Notify rewrites a single property. Both make the
 * declaring type implement INotifyPropertyChanged and introduce a protected OnPropertyChanged,
 * leaving either alone if it already exists. Each then wraps the setter in a template that runs
 * the original setter and raises PropertyChanged afterwards. HasAttribute is shared by both
 * templates, so an ExcludeFromNotify or CompilerGenerated attribute suppresses the event.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Metalama.Framework.Advising;
using Metalama.Framework.Aspects;
using Metalama.Framework.Code;
using Metalama.Framework.Code.Collections;

namespace Calsavex.Aspects.Metalama.Notification;

/// <summary>
/// Marker that makes HasAttribute return true, so the setter templates raise no PropertyChanged for
/// the member carrying it.
/// </summary>
public class ExcludeFromNotifyAttribute : Attribute { }

public class NotifyAllAttribute : TypeAspect
{
    public override void BuildAspect(IAspectBuilder<INamedType> builder)
    {
        // Interfaces, structs and delegates receive no advice at all and are left unchanged.
        if (builder.Target is { TypeKind: TypeKind.Interface or TypeKind.Struct or TypeKind.Delegate }) { return; }

        builder.Advice.ImplementInterface(
            builder.Target,
            typeof(INotifyPropertyChanged),
            whenExists: OverrideStrategy.Ignore);

        builder.Advice.IntroduceMethod(
            builder.Target,
            nameof(OnPropertyChanged),
            IntroductionScope.Instance,
            OverrideStrategy.Ignore,
            b =>
            {
                b.Accessibility = Accessibility.Protected;
            }
        );

        // Only public properties with a full setter are wrapped; get-only and init-only properties
        // keep their original accessors.
        var properties = from property in builder.Target.Properties
                         where
                         (
                             property.Writeability == Writeability.All &&
                             property.Accessibility == Accessibility.Public
                         )
                         select property;

        foreach (var property in properties)
        {
            builder.Advice.OverrideAccessors(property, setTemplate: nameof(OverridePropertySetter));
        }
    }

    /// <summary>
    /// Returns true as soon as any attribute is ExcludeFromNotify or CompilerGenerated; an empty
    /// collection yields false.
    /// </summary>
    internal static bool HasAttribute(IAttributeCollection attributes)
    {
        foreach (var attr in attributes)
        {
            if (attr.Type.Is(typeof(ExcludeFromNotifyAttribute)) ||
                attr.Type.Is(typeof(CompilerGeneratedAttribute)))
            {
                return true;
            }
        }

        return false;
    }

    [InterfaceMember]
    public event PropertyChangedEventHandler? PropertyChanged;

    [Introduce(WhenExists = OverrideStrategy.Ignore)]
    protected void OnPropertyChanged(string name)
    {
        // meta.This makes the instance whose property changed the sender of the event.
        PropertyChanged?.Invoke(meta.This, new PropertyChangedEventArgs(name));
    }

    [Template]
    private dynamic? OverridePropertySetter(dynamic? value)
    {
        // This checks the setter accessor's own attributes, not the property's; excluded or not
        // fully writable targets just run the original setter without notifying.
        if (HasAttribute(meta.Target.Method.Attributes) ||
            meta.Target.Property.Writeability != Writeability.All)
        {
            return meta.Proceed();
        }

        // The finally block raises the event after the original setter has run, including when
        // that setter throws.
        try
        {
            return meta.Proceed();
        }
        finally
        {
            // Setter accessor names carry the four-character set_ prefix, so set_Title is cut to
            // Title before it is passed as the property name.
            OnPropertyChanged(meta.Target.Method.Name[4..]);
        }
    }
}

public class NotifyAttribute : PropertyAspect
{
    public override void BuildAspect(IAspectBuilder<IProperty> builder)
    {
        // The check uses the declaring type, because all advice below is added to that type rather
        // than to the property.
        if (builder.Target is
            {
                DeclaringType.TypeKind: TypeKind.Interface or TypeKind.Struct or TypeKind.Delegate
            })
        {
            return;
        }

        builder.Advice.ImplementInterface(
            builder.Target.DeclaringType,
            typeof(INotifyPropertyChanged),
            whenExists: OverrideStrategy.Ignore);

        builder.Advice.IntroduceMethod(
            builder.Target.DeclaringType,
            nameof(OnPropertyChanged),
            IntroductionScope.Instance,
            OverrideStrategy.Ignore,
            b =>
            {
                b.Accessibility = Accessibility.Protected;
            }
        );

        builder.Advice.OverrideAccessors(builder.Target, setTemplate: nameof(OverridePropertySetter));
    }

    [InterfaceMember]
    public event PropertyChangedEventHandler? PropertyChanged;

    [Introduce(WhenExists = OverrideStrategy.Ignore)]
    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(meta.This, new PropertyChangedEventArgs(name));
    }

    [Template]
    private dynamic? OverridePropertySetter(dynamic? value)
    {
        try
        {
            return meta.Proceed();
        }
        finally
        {
            // Unlike NotifyAll, the property's attributes are checked here, and only after the
            // original setter has run.
            if (!NotifyAllAttribute.HasAttribute(meta.Target.Property.Attributes))
            {
                OnPropertyChanged(meta.Target.Property.Name);
            }
        }
    }
}
