/*
 * Marker attribute for fields that carries no data or logic of its own.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
public class ReadOnlyAttribute : PropertyAttribute
{

}
