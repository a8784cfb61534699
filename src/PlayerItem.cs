using System.Collections.Generic;

using Sfs2X.Entities.Data;
using VelbeRio.Table;

/// <summary>
/// The player's items: relics (sacristy) with their charge counts, skills, treasures, material
/// stacks, bought troop costumes (model) with their end times, and the skill lottery state.
/// Each part loader but the lottery's (given the object under "lottery") reads its own key from the
/// object it is given, so a full item object ("pItem", "playerItem", Sc_Item_Info) fills every part,
/// and a reply carrying one part fills that part.
/// Reading the skills or relics rebuilds ItemLogic's troop skill and relic maps from them.
/// </summary>
public class PlayerItem
{
	/// <summary>
	/// Skill lottery state, sent under "lottery".
	/// </summary>
	public class LotteryData
	{
		public int lottery_job_count;

		public void FromSFSObject(ISFSObject data)
		{
			lottery_job_count = data.GetInt("lottery_job_count");
		}
	}

	private static PlayerItem inst = null;

	/// <summary>
	/// Lazily created single shared instance.
	/// </summary>
	public static PlayerItem Inst
	{
		get
		{
			if (inst == null)
				inst = new PlayerItem();
			return inst;
		}
	}

	private List<int> sacristy = new List<int>();
	private Dictionary<int, int> sacristyCount = new Dictionary<int, int>();
	private List<int> skill = new List<int>();
	private List<int> treasure = new List<int>();
	private Dictionary<int, ItemMaterial> material = new Dictionary<int, ItemMaterial>();
	// model[i] ends at modelEffectTime[i]; 0 means it never ends.
	private List<int> model = new List<int>();
	private List<int> modelEffectTime = new List<int>();

	public LotteryData lottery = new LotteryData();

	public void FromSFSObject(ISFSObject data)
	{
		SacristyFromSFSObject(data);
		SacristyCountFromSFSObject(data);
		SkillFromSFSObject(data);
		TreasureFromSFSObject(data);
		MaterialFromSFSObject(data);
		ModelFromSFSObject(data);
		ModelEffectTimeFromSFSObject(data);
		LotteryFromSFSObject(data.GetSFSObject("lottery"));
	}

	/// <summary>
	/// Clears before filling, so the list mirrors the server array exactly.
	/// </summary>
	private void ReadList(ISFSObject data, string key, List<int> list)
	{
		int[] intArray = data.GetIntArray(key);
		list.Clear();
		for (int i = 0; i < intArray.Length; i++)
		{
			list.Add(intArray[i]);
		}
	}

	/// <summary>
	/// The relic maps are refilled for every class of the ClassTips table.
	/// </summary>
	public void SacristyFromSFSObject(ISFSObject data)
	{
		ReadList(data, "sacristy", sacristy);
		ItemLogic.ReadRelicList();
		foreach (Tab_ClassTips classTips in TableManager.GetClassTips().Values)
		{
			ClassSacristy classSacristy = new ClassSacristy();
			classSacristy.classId = classTips.ID;
			classSacristy.className = classTips.Name;
			ItemLogic.AddAvailableRelic(classTips.ID, sacristy, ref classSacristy);
			ItemLogic.m_classSacristyMap[classTips.ID] = classSacristy;
		}
	}

	/// <summary>
	/// One {itemId, itemCount} entry per relic.
	/// </summary>
	public void SacristyCountFromSFSObject(ISFSObject data)
	{
		sacristyCount.Clear();
		ISFSArray array = data.GetSFSArray("sacristycount");
		for (int i = 0; i < array.Size(); i++)
		{
			ISFSObject entry = array.GetSFSObject(i);
			sacristyCount[entry.GetInt("itemId")] = entry.GetInt("itemCount");
		}
	}

	public void SkillFromSFSObject(ISFSObject data)
	{
		ReadList(data, "skill", skill);
		ItemLogic.ReadSkillList();
	}

	public void TreasureFromSFSObject(ISFSObject data)
	{
		ReadList(data, "treasure", treasure);
	}

	/// <summary>
	/// One ItemMaterial entry per material item.
	/// </summary>
	public void MaterialFromSFSObject(ISFSObject data)
	{
		material.Clear();
		ISFSArray array = data.GetSFSArray("material");
		for (int i = 0; i < array.Size(); i++)
		{
			ItemMaterial itemMaterial = new ItemMaterial();
			itemMaterial.FromSFSObject(array.GetSFSObject(i));
			material[itemMaterial.itemId] = itemMaterial;
		}
	}

	public void ModelFromSFSObject(ISFSObject data)
	{
		ReadList(data, "model", model);
	}

	public void ModelEffectTimeFromSFSObject(ISFSObject data)
	{
		ReadList(data, "modelEffectTime", modelEffectTime);
	}

	public void LotteryFromSFSObject(ISFSObject data)
	{
		lottery.FromSFSObject(data);
	}

	public List<int> GetSacristy()
	{
		return sacristy;
	}

	/// <summary>
	/// 0 for a relic with no count.
	/// </summary>
	public int GetSacristyCount(int itemId)
	{
		int count = 0;
		sacristyCount.TryGetValue(itemId, out count);
		return count;
	}

	public List<int> GetSkill()
	{
		return skill;
	}

	public List<int> GetTreasure()
	{
		return treasure;
	}

	public Dictionary<int, ItemMaterial> GetItemMaterial()
	{
		return material;
	}

	/// <summary>
	/// 0 when the player holds none of the material.
	/// </summary>
	public int GetMaterialNumByID(int itemId)
	{
		ItemMaterial itemMaterial;
		if (material.TryGetValue(itemId, out itemMaterial))
		{
			return itemMaterial.itemCount;
		}
		return 0;
	}

	public List<int> GetModel()
	{
		return model;
	}

	public List<int> GetModelEffectTime()
	{
		return modelEffectTime;
	}

	/// <summary>
	/// End time of a bought costume, 0 when it never ends. A costume not bought has no end time
	/// and gives -1, which reads as already ended.
	/// </summary>
	public int GetEffectTimeByModelId(int modelId)
	{
		int index = model.IndexOf(modelId);
		if (index >= 0 && index < modelEffectTime.Count)
		{
			return modelEffectTime[index];
		}
		return -1;
	}
}
