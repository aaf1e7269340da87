/*
 * A dialog with no behaviour beyond what BaseDialog provides.
 */
using UnityEngine;

public class CongratulationDialog : BaseDialog
{
}
