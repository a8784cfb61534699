/*
 * Loads one shared asset from Resources on first access and lists the names of its text assets.
 * The name list is built once and cached until rebuildFileList is set true again.
 */
using System.Collections.Generic;
using UnityEngine;

public class NeedUpdateFiles : ScriptableObject
{
	private static NeedUpdateFiles _inst;

	private static string NeedUpdateFilesPath = "Assert/NeedUpdateFiles";

	[SerializeField]
	private TextAsset[] files;

	private List<string> fileList;

	public bool rebuildFileList = true;

	public string upgradeUrl = string.Empty;

	public static NeedUpdateFiles Inst
	{
		get
		{
			if (NeedUpdateFiles._inst == null)
			{
				// Resources.Load gives null when nothing is at the path, so a later access tries
				// again.
				NeedUpdateFiles._inst = (NeedUpdateFiles)Resources.Load(NeedUpdateFiles.NeedUpdateFilesPath);
			}
			return NeedUpdateFiles._inst;
		}
	}

	public List<string> Files()
	{
		if (this.rebuildFileList)
		{
			this.fileList = new List<string>();
			foreach (TextAsset textAsset in this.files)
			{
				this.fileList.Add(textAsset.name);
			}
			this.rebuildFileList = false;
		}
		return this.fileList;
	}
}
