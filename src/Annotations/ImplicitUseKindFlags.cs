/*
 * Flag sets for implicit-use annotations, where each Default is a combination of other members.
 */
using System;

namespace Skup.Annotations
{
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Default equals Itself (1), and WithMembers is 3.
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
    /// Default is 7, which leaves out InstantiatedNoFixedConstructorSignature (8).
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    Access = 1,
    Assign = 2,
    InstantiatedWithFixedConstructorSignature = 4,
    InstantiatedNoFixedConstructorSignature = 8
  }
}
