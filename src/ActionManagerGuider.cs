/*
 * Sets up an actor's model once. When the model has neither an actor nor an ActionManager, it
 * creates the ActionManager prefab as a child that drives this object's Animation, and marks the
 * model as being for slg. Unless disableScale is set, it then scales the model according to that
 * mode and the kind of actor. Finally it shows either the slgList or the battleList objects to
 * match.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionManagerGuider : MonoBehaviour {
	public GameObject m_actionManagerPrefab;
	[HideInInspector]
	public ActionManager m_actionManager;
	bool m_isForSlg = false;

	[HideInInspector]
	public bool disableScale = false;
	public bool m_IsNeedScale = true;//for slg
	[HideInInspector]
	public bool m_IsSlgBoss=false;//for slg
	public float m_bossScale = 1.5f;
	public float m_artScale = 0.3f;
	public float m_artBossScale = 1f;
	public float m_showBossScale = 1f;
	[HideInInspector]
	public bool m_IsShowBoss=false;//for slg
	[HideInInspector]
	public Global.FthOwnerType m_forceId;
	public bool isMyselfArmy = false;
	public List<GameObject> slgList = new List<GameObject>();
	public List<GameObject> battleList = new List<GameObject>();

	void Start() {
		InitActionManager ();
	}

	private bool isInit = false;
	/// <summary>
	/// Guarded by isInit, so calling it before Start turns Start's call into a no-op. m_isForSlg is
	/// set only when no ActionManager was assigned beforehand.
	/// </summary>
	public void InitActionManager() {
		if (isInit) {
			return;
		}
		
		isInit = true;
		AnimationAndBindViewer aniBind = GetComponent<AnimationAndBindViewer>();

		if(aniBind.m_actor == null && m_actionManager == null){
			m_isForSlg=true;
			if(m_actionManagerPrefab != null) {
				GameObject go = GameObject.Instantiate(m_actionManagerPrefab) as GameObject;
				if(go) {
					m_actionManager = go.GetComponent<ActionManager>();
					m_actionManager.m_meshObject = gameObject;
					m_actionManager.aniBindViewer = aniBind;
					go.transform.parent = transform;
				}
			}
		}
	
		// In slg mode with m_IsNeedScale, m_artBossScale is used first, then m_showBossScale, then
		// m_artScale. Otherwise bosses, base-tagged actors and heroes while a Spawner is active
		// get m_bossScale, by default (1.5, 1.5, 1.5). A model matching no case keeps its current
		// scale.
		if(!disableScale){
			if(m_isForSlg && m_IsNeedScale){
				if(m_IsSlgBoss){
					this.transform.localScale = new Vector3(m_artBossScale,m_artBossScale,m_artBossScale);
				}else  if(m_IsShowBoss){
					this.transform.localScale = new Vector3(m_showBossScale,m_showBossScale,m_showBossScale);
				}else{
					this.transform.localScale = new Vector3(m_artScale,m_artScale,m_artScale);
				}
			}else if(aniBind.m_actor != null && aniBind.m_actor.IsBoss()){
				this.transform.localScale = new Vector3(m_bossScale,m_bossScale,m_bossScale);
			}else{
				if(aniBind.m_actor != null && (aniBind.m_actor.tag == Global.TAG_BASE || aniBind.m_actor.tag == Global.TAG_ENEMY_BASE )) { 
					this.transform.localScale = new Vector3(m_bossScale,m_bossScale,m_bossScale);
				}else if(Spawner.Active != null && aniBind.m_actor != null && aniBind.m_actor.m_isHero) {
					this.transform.localScale = new Vector3(m_bossScale,m_bossScale,m_bossScale);
				}
			}

			// The enemy mark follows the model's final scale times the actor's aperture scale,
			// e.g. 1.5 × 2 = 3.
			if(aniBind.m_actor != null && aniBind.m_actor.m_enemyMark != null) {
				aniBind.m_actor.m_enemyMark.transform.localScale = this.transform.localScale * aniBind.m_actor.GetActorApertureScale ();
			}
		}
			
		// Only one of the two lists ends up active: slgList in slg mode, battleList otherwise.
		foreach(GameObject trans in slgList) {
			trans.SetActive(m_isForSlg);
		}
		
		foreach(GameObject trans in battleList) {
			trans.SetActive(!m_isForSlg);
		}
	}

	[System.Serializable]
	public class TrainingConfig {
		public Camera actorCamera;
		public string actorAnimName;
		public GameObject targetPrefab;
		public string targetAnimName;
		public GameObject scenePrefab;
		public GameObject sceneNightPrefab;
	}
	public TrainingConfig trainingConfig;

	public Material m_BuleManMaterial;
	public Material m_RedManMaterial;
	public GameObject m_ManMesh;
	public Material m_BuleHouseMaterial;
	public Material m_RedHouseMaterial;
	public GameObject m_HouseMesh;
}

[System.Serializable]
public class BoxAndBindPoint {
	public enum TYPE{
		BOX,
		POINT
	}
	public TYPE type = TYPE.BOX;
	public GameObject go = null;
	public bool IsUiShowFlag = false;
	public string Name = "NONE";
}
