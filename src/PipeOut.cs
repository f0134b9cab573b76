/*
 * An empty Flying_Object subtype listed under Custom/Play.
 */
using UnityEngine;

[AddComponentMenu("Custom/Play/Pipe Out")]
public class PipeOut : Flying_Object
{
}
