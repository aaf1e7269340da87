/*
 * Drives a blender's Animator and tints up to four level sprites and two particle sets from a list
 * of slot data. Each add or remove changes a counter that is sent to the Animator as fruit_num,
 * then recolors the tints.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlenderHandle : MonoBehaviour
{

	Animator animCtr;
	[SerializeField] SpriteRenderer[] lvSpr;
	[SerializeField] ParticleSystem[] fx1;
	[SerializeField] ParticleSystem[] fx2;

	/// <summary>
	/// Slots in the blender, in the order they were added; only the first four set tint colors.
	/// </summary>
	private List<SlotData> workList;
	private int workCount;

	// Use this for initialization
	void Start()
	{
		animCtr = GetComponent<Animator>();
		workList = new List<SlotData>();
		workCount = 0;
	}

	/// <summary>
	/// Runs the Animator at 1.5 times speed when active and at normal speed otherwise.
	/// </summary>
	public void AcitveX2(bool isActive)
	{
		if (isActive) animCtr.speed = 1.5f;
		else animCtr.speed = 1.0f;
	}

	public void OpenBlender()
	{
		animCtr.SetBool("keep_open", true);
	}
	public void CloseBlender()
	{
		animCtr.SetBool("keep_open", false);
		animCtr.SetTrigger("do_nothing");
	}

	/// <summary>
	/// Differs from AddFruitWork by clearing keep_open and firing add_fruit rather than open.
	/// </summary>
	public void DragToBlender(SlotData slot)
	{
		workCount++;
		animCtr.SetInteger("fruit_num", workCount);
		animCtr.SetBool("keep_open", false);
		animCtr.SetTrigger("add_fruit");
		workList.Add(slot);
		UpdateColor();
	}

	public void AddFruitWork(SlotData slot)
	{
		workCount++;
		animCtr.SetTrigger("open");
		animCtr.SetInteger("fruit_num", workCount);
		workList.Add(slot);
		UpdateColor();
	}

	public void RemoveFruitWork(SlotData slot)
	{
		workCount--;
		animCtr.SetTrigger("open");
		animCtr.SetInteger("fruit_num", workCount);
		workList.Remove(slot);
		UpdateColor();
	}

	private void UpdateColor()
	{
		// The count is capped at four, so with six slots listed only indices 0 to 3 of lvSpr, fx1
		// and fx2 are tinted.
		int workNum = (workList.Count < 4) ? workList.Count : 4;

		for (int i =0; i < workNum; i++)
		{
			Color c = ConfigManager.fruitFieldConfig.GetFruitData(workList[i].fruit_lv).fruit_color;
			lvSpr[i].color = c;
			var m1 = fx1[i].main;
			m1.startColor = c;
			var m2 = fx2[i].main;
			m2.startColor = c;
		}
	}
}
