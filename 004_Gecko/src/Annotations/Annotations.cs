using System;

namespace Gecko.Annotations
{
  public enum AssertionConditionType
  {
    /// <summary>
    /// Indicates that the marked parameter should be evaluated to true
    /// </summary>
    IS_TRUE = 0,
    /// <summary>
    /// Indicates that the marked parameter should be evaluated to false
    /// </summary>
    IS_FALSE = 1,
    /// <summary>
    /// Indicates that the marked parameter should be evaluated to null value
    /// </summary>
    IS_NULL = 2,
    /// <summary>
    /// Indicates that the marked parameter should be evaluated
    /// to not null value
    /// </summary>
    IS_NOT_NULL = 3
  }
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Default is defined before Itself in source, which is allowed because enum members may refer
    /// to each other in any order; its value is 1.
    /// </summary>
    Default = Itself,
    Itself = 1,
    Members = 2,
    WithMembers = Itself | Members
  }
  [Flags]
  public enum ImplicitUseKindFlags
  {
    /// <summary>
    /// Default is 7, which is Access, Assign and InstantiatedWithFixedConstructorSignature
    /// together, and excludes InstantiatedNoFixedConstructorSignature.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    Access = 1,
    Assign = 2,
    InstantiatedWithFixedConstructorSignature = 4,
    InstantiatedNoFixedConstructorSignature = 8
  }
  [Flags]
  public enum CollectionAccessType
  {
    /// <summary>
    /// Method does not use or modify content of the collection.
    /// </summary>
    None = 0,
    /// <summary>
    /// Method only reads content of the collection but does not modify it.
    /// </summary>
    Read = 1,
    /// <summary>
    /// Method can change content of the collection but does not add new elements.
    /// </summary>
    ModifyExistingContent = 2,
    /// <summary>
    /// Method can add new elements to the collection.
    /// </summary>
    UpdatedContent = 4 | ModifyExistingContent
  }
}
