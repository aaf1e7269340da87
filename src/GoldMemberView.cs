/*
 * Gold member screen that adds nothing to the base View behaviour.
 */
using UnityEngine;

public class GoldMemberView : View
{
}
