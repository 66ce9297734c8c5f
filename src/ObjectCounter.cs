/*
 * Counts list items equal to a target via object.Equals; used for recipe copy counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectCounter
{
    // T is placeholder object
    public static int CountOccurrences<T>(List<T> list, T targetObject)
    {
        return list.Count(item => Equals(item, targetObject));
    }
}
