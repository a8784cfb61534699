/*
 * Editor-only battle cheats driven by hotkeys. Init hooks DebugProcess onto the lobby network
 * manager's debug delegate, and each call checks GameInput for the keys below. The keys can kill
 * either side's base, fire a hero's command skill for either side, change the game speed, or
 * return to the login scene. The skill helpers fire the skill on the actor, then set the
 * command-skill fields on the active Spawner before BattleProcess shows the skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugLogic
{
    public DebugLogic()
    {
    }
    static int typeTemp = 0;
    /// <summary>
    /// Uses += on the delegate, so calling Init twice subscribes DebugProcess twice and it then
    /// runs twice per delegate call.
    /// </summary>
    public static void Init()
    {
        LobbyNetworkManager.debugDelegate += DebugProcess;
    }
    public static void DebugProcess()
    { 
        // Outside the Unity editor nothing below runs, so these keys do nothing in a built player.
        if (UnityEngine.Application.isEditor)
        {
            // Only Alpha1 and Alpha2 need the combatDebug flag; the F, speed and Escape keys below
            // work without it.
            if (DebugController.Inst.combatDebug)
            {
                if (GameInput.OnKeyReleased(KeyCode.Alpha1))
                {
                    // In a dragon boss fight the boss is the enemy hero and is killed directly.
                    // Otherwise the object tagged as the enemy base is killed. If either lookup
                    // finds nothing, the key does nothing.
                    if (Spawner.Active && Spawner.Active.enemyHeroActor != null && Spawner.Active.enemyHeroActor.IsDragonBoss)
                    {
                        Spawner.Active.enemyHeroActor.ProcessTryToDie();
                    }
                    else
                    {
                        GameObject go = UnityEngine.GameObject.FindGameObjectWithTag(Global.TAG_ENEMY_BASE);
                        if (go != null)
                        {
                            Actor act = go.GetComponent<Actor>();
                            if (act != null)
                            {
                                act.ProcessTryToDie();
                            }
                        }
                    }
                }
                if (GameInput.OnKeyReleased(KeyCode.Alpha2))
                {
                    GameObject go = UnityEngine.GameObject.FindGameObjectWithTag(Global.TAG_BASE);
                    if (go != null)
                    {
                        Actor act = go.GetComponent<Actor>();
                        if (act != null)
                        {
                            act.ProcessTryToDie();
                        }
                    }
                }
            }

            // F2 and F3 fire the player's hero command skill 0 or 1; F6 and F7 do the same for the
            // enemy hero.
            if(GameInput.OnKeyReleased(KeyCode.F2))
            {
                useHeroCommonSkill(TeamFlag.Myself,0);
            }

            if(GameInput.OnKeyReleased(KeyCode.F3))
            {
                useHeroCommonSkill(TeamFlag.Myself,1);
            }

            if(GameInput.OnKeyReleased(KeyCode.F6))
            {
                useHeroCommonSkill(TeamFlag.Enemy,0);
            }

            if(GameInput.OnKeyReleased(KeyCode.F7))
            {
                useHeroCommonSkill(TeamFlag.Enemy,1);
            }


            if(GameInput.OnKeyPressed(KeyCode.F12))
            {
            }

            // Time.timeScale multiplies how fast Unity game time passes: Z runs at 50x, X at 5x, C
            // restores normal speed.
            if (GameInput.OnKeyReleased(KeyCode.Z))
            {
                Time.timeScale = 50;
            }
            if (GameInput.OnKeyReleased(KeyCode.X))
            {
                Time.timeScale = 5;
            }
            if (GameInput.OnKeyReleased(KeyCode.C))
            {
                Time.timeScale = 1;
            }
            if (GameInput.OnKeyReleased(KeyCode.O))
            {
                
            }

            if (GameInput.OnKeyReleased(KeyCode.Escape))
            {
                LobbyNetworkManager.Instance.ReturnToLoginSceneManual();
            }
        }    
    }
    /// <summary>
    /// Fires command skill commandIndex on one side's hero taken from the Spawner. It then resets
    /// the Spawner's command-skill timer to the configured maximum with updating off, and records
    /// the caster's unit id, tag and index. Does nothing without an active Spawner or a hero on
    /// that side.
    /// </summary>
    static void useHeroCommonSkill(TeamFlag teamFlag,int commandIndex)
    {
         if( Spawner.Active != null )
        {
			Actor act = null;
			if(teamFlag == TeamFlag.Myself)
			{
				act = Spawner.Active.myselfHeroActor;
			}
			else
			{
				act = Spawner.Active.enemyHeroActor;
			}

			if(act != null )
			{
				act.m_aiManager.UseCommandSkill( commandIndex );
				// The skill id is read so EnterShowSkill knows which skill to display.
				int skillId = act.m_aiManager.m_commandSkill[ commandIndex].GetSkillId();
				Spawner.Active.CommandSkillTimer = DataTables.GameConst.CommandSkillMaxDelay;
				Spawner.Active.CommandSkillTimerUpdate = false;
				Spawner.Active.CommandSkillUnitId = act.m_unitAttributId;
				Spawner.Active.CommandSkillUnitTag = (teamFlag == TeamFlag.Myself ? Global.TAG_MYSELF : Global.TAG_ENEMY);
				Spawner.Active.CommandSkillIndex = commandIndex;
				BattleProcess.Active.EnterShowSkill(0,commandIndex,teamFlag,skillId,0);
			}
        }
    }

    /// <summary>
    /// Finds the hero through troop data: the unit id in army slot 0 is matched against every actor
    /// of that side. Each match fires command skill 0, and the last match's skill id is kept. With
    /// no match the id stays INVALID_SKILL_ID, but EnterShowSkill still runs. Only the player's
    /// side increments BattleCommandSkillCount.
    /// </summary>
    static void useCommonSkill(TeamFlag teamFlag)
    {
        int armyIndex = 0;//指定哪个英雄
        int commandIndex = 0; 
        int unitId = 0;

        string tagStr = string.Empty;
        var actorList = new List<Actor>();
        if (teamFlag == TeamFlag.Myself)
        {
            actorList = BattleScene.Active.MyselfActors;
            unitId = TroopInfo.GetMyselfTroopData().m_ArmyUnitMap[armyIndex].id;
            tagStr = Global.TAG_MYSELF;

            if (BattleScene.Active)
            {
                BattleScene.Active.BattleCommandSkillCount++;
            }
        }
        else if (teamFlag == TeamFlag.Enemy)
        {
            actorList = BattleScene.Active.EnemyActors;
            unitId = TroopInfo.GetEnemyTroopData().m_ArmyUnitMap[armyIndex].id;
            tagStr = Global.TAG_ENEMY;
        }

        bool isHero = false;
        foreach (Actor act in actorList)
        {
            if (unitId == act.m_unitAttributId)
            {
                isHero = true;
                break;
            }
        }

        int skillId = Global.INVALID_SKILL_ID;
        foreach (Actor act in actorList)
        {
            if (unitId == act.m_unitAttributId)
            {
                act.m_aiManager.UseCommandSkill(commandIndex);
                skillId = act.m_aiManager.m_commandSkill[commandIndex].GetSkillId();
            }
        }

        if (Spawner.Active)
        {
            Spawner.Active.CommandSkillTimer = DataTables.GameConst.CommandSkillMaxDelay;
            Spawner.Active.CommandSkillTimerUpdate = false;
            Spawner.Active.CommandSkillUnitId = unitId;
            Spawner.Active.CommandSkillUnitTag = (teamFlag == TeamFlag.Myself ? Global.TAG_MYSELF : Global.TAG_ENEMY);
            Spawner.Active.CommandSkillIndex = commandIndex;
        }

        BattleProcess.Active.EnterShowSkill(armyIndex, commandIndex, teamFlag, skillId, 0);
    }
}
