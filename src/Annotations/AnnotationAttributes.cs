/*
 * Declares marker attributes that can be placed on methods, properties, fields, parameters, types
 * and other members. None of them has behavior of its own: the ones that take arguments only store
 * them in properties that have private setters, so the values are fixed once the attribute is
 * built. Every class is sealed and carries a Conditional attribute. As a result, wherever one of
 * them is applied, it reaches compiled metadata only if that compilation defines the symbol named
 * in the Conditional attribute.
 */
using System;

// ReSharper disable CheckNamespace
// ReSharper disable UnusedMember.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedAutoPropertyAccessor.Global
// ReSharper disable IntroduceOptionalParameters.Global
// ReSharper disable MemberCanBeProtected.Global
// ReSharper disable InconsistentNaming
#pragma warning disable 1591

namespace Skup.Annotations
{
    /// <summary>
    /// AttributeUsage lists the kinds of member this marker may be placed on, and the compiler
    /// rejects it anywhere else. The Conditional attribute drops each use of it from metadata
    /// unless the applying project defines the named symbol.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property |
        AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Parameter | AttributeTargets.Delegate)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class CanBeNullAttribute : Attribute { }

    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property |
        AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Parameter | AttributeTargets.Delegate)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class NotNullAttribute : Attribute { }

    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property |
        AttributeTargets.Field | AttributeTargets.Parameter |
        AttributeTargets.Delegate)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class ItemNotNullAttribute : Attribute { }

    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property |
        AttributeTargets.Field | AttributeTargets.Parameter |
        AttributeTargets.Delegate)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class ItemCanBeNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method |
        AttributeTargets.Delegate)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Stores the given parameter name exactly as passed. Nothing checks that it is non-null or
        /// that it names a real parameter.
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName) {
            FormatParameterName = formatParameterName;
        }

        public  string FormatParameterName { get; private set; }
    }

    [AttributeUsage(
        AttributeTargets.Property | AttributeTargets.Field |
        AttributeTargets.Parameter)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class ValueProviderAttribute : Attribute
    {
        /// <summary>
        /// Keeps the name as given, with no check, even though the parameter and the property are
        /// both marked NotNull.
        /// </summary>
        public ValueProviderAttribute([NotNull] string name) {
            Name = name;
        }

        [NotNull] public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class InvokerParameterNameAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        /// <summary>
        /// This overload leaves ParameterName null, which is why that property is marked CanBeNull
        /// while the other constructor's parameter is marked NotNull.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute() { }

        public NotifyPropertyChangedInvocatorAttribute([NotNull] string parameterName) {
            ParameterName = parameterName;
        }

        [CanBeNull] public string ParameterName { get; private set; }
    }

    /// <summary>
    /// AllowMultiple lets one method carry several of these, each holding its own contract string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class ContractAnnotationAttribute : Attribute
    {
        /// <summary>
        /// Chains to the two-argument constructor with forceFullStates set to false, so both paths
        /// fill the two properties the same way.
        /// </summary>
        public ContractAnnotationAttribute([NotNull] string contract)
            : this(contract, false) { }

        public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates) {
            Contract = contract;
            ForceFullStates = forceFullStates;
        }

        [NotNull] public string Contract { get; private set; }
        public bool ForceFullStates { get; private set; }
    }

    /// <summary>
    /// AttributeTargets.All lets this marker go on any kind of declaration.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form chains with true, so a bare use of the attribute reads as
        /// Required == true.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true) { }
        public LocalizationRequiredAttribute(bool required) {
            Required = required;
        }

        public bool Required { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute { }

    /// <summary>
    /// AllowMultiple lets one class name several required base types, one attribute per type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        public BaseTypeRequiredAttribute([NotNull] Type baseType) {
            BaseType = baseType;
        }

        [NotNull] public Type BaseType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        /// <summary>
        /// The three shorter constructors all chain into the two-flag constructor and fill
        /// whichever flag is left out with that flag type's Default value, so both properties are
        /// always assigned.
        /// </summary>
        public UsedImplicitlyAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default) { }

        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags)
            : this(useKindFlags, ImplicitUseTargetFlags.Default) { }

        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
            : this(ImplicitUseKindFlags.Default, targetFlags) { }

        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags) {
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        public ImplicitUseKindFlags UseKindFlags { get; private set; }
        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }
}
