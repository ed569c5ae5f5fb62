// ReSharper disable InconsistentNaming

using System;

namespace WorkSpacesClient.Windows.Annotations
{
#pragma warning disable 1591
    /// <summary>
    /// Assertion condition kinds with fixed integer values from 0 to 3.
    /// </summary>
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }

    /// <summary>
    /// Flags enum: UpdatedContent is ModifyExistingContent | 4, so its value is 6 and a test for
    /// the ModifyExistingContent bit also matches it.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = ModifyExistingContent | 4
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature, giving 1
        /// | 2 | 4 = 7. InstantiatedNoFixedConstructorSignature (8) is not part of it.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// WithMembers is Itself | Members, with value 3, while Default equals Itself, with value
        /// 1.
        /// </summary>
        WithMembers = Itself | Members
    }

#pragma warning restore 1591
}
