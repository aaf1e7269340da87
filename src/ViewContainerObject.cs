/*
 * An empty CachedMonoBehaviour subclass with no members of its own.
 */
using UnityEngine;
using PathologicalGames;

public class ViewContainerObject : CachedMonoBehaviour
{ }
