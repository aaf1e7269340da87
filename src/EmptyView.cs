/*
 * View with no members of its own; ViewManager swaps EmptyView requests for queued views.
 */
using UnityEngine;

public class EmptyView : View {
}
