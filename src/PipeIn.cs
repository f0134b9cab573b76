/*
 * An empty Flying_Object subtype listed under Custom/Play.
 */
using UnityEngine;

[AddComponentMenu("Custom/Play/Pipe In")]
public class PipeIn : Flying_Object
{

}
