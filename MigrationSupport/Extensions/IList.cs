using System.Collections.Generic;
using System.Linq;

namespace MigrationSupport.Extensions
{
  public static class IListExtensions
  {
    /// <summary> Removes the first element of a list and returns the element. </summary>
    public static T Dequeue<T> (this IList<T> queue)
    {
      if (queue == null)
        throw new System.NullReferenceException ();

      // An empty list yields default(T) and stays unchanged, so an empty list and a stored default
      // return the same value.
      T elt = queue.FirstOrDefault ();

      if (queue.Count > 0) queue.RemoveAt (0);
      return elt;
    }
  }
}
