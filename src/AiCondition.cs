/*
 * Holds a public list of AiConditionData entries; its Logic method has an empty body.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiCondition : MonoBehaviour
{
	public List<AiConditionData> AiConditionDataList = new List<AiConditionData>();
	
	public void Logic()
	{
	}
}
