/*
 * Kinds of condition an assertion annotation can name: true, false, null or not null.
 */
namespace Skup.Annotations
{
  public enum AssertionConditionType
  {
    IS_TRUE = 0,
    IS_FALSE = 1,
    IS_NULL = 2,
    IS_NOT_NULL = 3
  }
}
