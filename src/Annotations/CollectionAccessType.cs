/*
 * Flags for how code uses a collection; UpdatedContent (6) includes the ModifyExistingContent bit
 * (2).
 */
using System;

namespace Skup.Annotations
{
  [Flags]
  public enum CollectionAccessType
  {
    None = 0,
    Read = 1,
    ModifyExistingContent = 2,
    UpdatedContent = 6
  }
}
