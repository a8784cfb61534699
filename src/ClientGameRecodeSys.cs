//----------------------------------------------------------------------------------------------//


public class PveRecodeInfo
{
    public int index = 0;       //专属序号
    public int entry = 0;       //关卡发生次数
    public int explode = 0;     //关卡爆炸次数
    public int battle = 0;      //战斗场数
    public int armyDie = 0;     //损兵
    public int drop = 0;        //掉落次数
    public int gold = 0;        //金币
    public int stone = 0;       //石头
    public int wood = 0;        //木头
    public int metal = 0;       //金属
    public int soldier = 0;     //士兵经验
    public int armyExp = 0;     //兵种经验
    public int lordExp = 0;     //英雄经验

    public string SaveToStr()
    {
        string str = string.Empty;
        str += string.Empty + index + "|";
        str += string.Empty + entry + "|";
        str += string.Empty + explode + "|";
        str += string.Empty + battle + "|";
        str += string.Empty + armyDie + "|";
        str += string.Empty + drop + "|";
        str += string.Empty + gold + "|";
        str += string.Empty + stone + "|";
        str += string.Empty + wood + "|";
        str += string.Empty + metal + "|";
        str += string.Empty + soldier + "|";
        str += string.Empty + armyExp + "|";
        str += string.Empty + lordExp;
        return str;
    }
    
    public void ReadFromStr(string str)
    {
        if (string.IsNullOrEmpty(str))
            return;

        string[] prams = str.Split('|');
        for (int i = 0; i < prams.Length; i++)
        {
            switch (i)
            {
                case 0:index = int.Parse(prams[i]);break;
                case 1:entry = int.Parse(prams[i]);break;
                case 2:explode = int.Parse(prams[i]);break;
                case 3:battle = int.Parse(prams[i]);break;
                case 4:armyDie = int.Parse(prams[i]);break;
                case 5:drop = int.Parse(prams[i]);break;
                case 6:gold = int.Parse(prams[i]);break;
                case 7:stone = int.Parse(prams[i]);break;
                case 8:wood = int.Parse(prams[i]);break;
                case 9:metal = int.Parse(prams[i]);break;
                case 10:soldier = int.Parse(prams[i]);break;
                case 11:armyExp = int.Parse(prams[i]);break;
                case 12:lordExp = int.Parse(prams[i]);break;
            }
        }
    }
}

public class HcRecodeInfo
{
    public int commondPointBuy = 0;
    public int commondPointCost = 0;

    public int armyRecruitBuy = 0;
    public int armyRecruitCost = 0;

    public int buildLevelUpBuy = 0;
    public int buildLevelUpCost = 0;
    
    public int troopLevelUpExpBuy = 0;
    public int troopLevelUpExpCost = 0;

    public int troopLevelUpHcBuy = 0;
    public int troopLevelUpHcCost = 0;

    public int skillExtractBuy = 0;
    public int skillExtractCost = 0;

    public int skillLearnExpBuy = 0;
    public int skillLearnExpCost = 0;

    public int skillLearnHcBuy = 0;
    public int skillLearnHcCost = 0;

    public int sacristyMaterialBuy = 0;
    public int sacristyMaterialCost = 0;

}

//----------------------------------------------------------------------------------------------//

public class DebugGameRecodeInfos
{
    public PveRecodeInfo pve1 = new PveRecodeInfo();
    public PveRecodeInfo pve2 = new PveRecodeInfo();
    public PveRecodeInfo pve3 = new PveRecodeInfo();
    public PveRecodeInfo pve4 = new PveRecodeInfo();
    public PveRecodeInfo pve5 = new PveRecodeInfo();
    public PveRecodeInfo pve6 = new PveRecodeInfo();
    public PveRecodeInfo pve7 = new PveRecodeInfo();
    public PveRecodeInfo pve8 = new PveRecodeInfo();

    public string SaveToStr()
    {
        string str = string.Empty;
        str += string.Empty + pve1.SaveToStr() + "#";
        str += string.Empty + pve2.SaveToStr() + "#";
        str += string.Empty + pve3.SaveToStr() + "#";
        str += string.Empty + pve4.SaveToStr() + "#";
        str += string.Empty + pve5.SaveToStr() + "#";
        str += string.Empty + pve6.SaveToStr() + "#";
        str += string.Empty + pve7.SaveToStr() + "#";
        str += string.Empty + pve8.SaveToStr();
        return str;
    }

    public void ReadFromStr(string str)
    {
        if (string.IsNullOrEmpty(str))
            return;

        string[] prams = str.Split('#');
        for (int i = 0; i < prams.Length; i++)
        {
            switch (i)
            {
                case 0:pve1.ReadFromStr(prams[0]);break;
                case 1:pve2.ReadFromStr(prams[1]);break;
                case 2:pve3.ReadFromStr(prams[2]);break;
                case 3:pve4.ReadFromStr(prams[3]);break;
                case 4:pve5.ReadFromStr(prams[4]);break;
                case 5:pve6.ReadFromStr(prams[5]);break;
                case 6:pve7.ReadFromStr(prams[6]);break;
                case 7:pve8.ReadFromStr(prams[7]);break;
            }
        }
    }
}
//----------------------------------------------------------------------------------------------//

public class ClientGameRecodeLogic
{
    public static DebugGameRecodeInfos debugGameRecodeInfos = new DebugGameRecodeInfos();

    public static void Init()
    {
        // An account with nothing saved starts empty instead of keeping the last account's record.
        debugGameRecodeInfos = new DebugGameRecodeInfos();
        PlayerSetting.LoadClientGameRecodeMessage();
    }

    static private PveRecodeInfo GetPveRecodeInfoByAtlars(int atlarsId)
    {
        switch (atlarsId)
        {
            case 3:
            case 11:return debugGameRecodeInfos.pve1;
            case 4: return debugGameRecodeInfos.pve2;
            case 5: return debugGameRecodeInfos.pve3;
            case 6: return debugGameRecodeInfos.pve4;
            case 7: return debugGameRecodeInfos.pve5;
            case 8: return debugGameRecodeInfos.pve6;
            case 9: return debugGameRecodeInfos.pve7;
            case 10: return debugGameRecodeInfos.pve8;
            default: return null;
        }
    }

    public static void AddPveEntry(int atlarsId)
    {
        PveRecodeInfo recodeInfo = GetPveRecodeInfoByAtlars(atlarsId);
        if (recodeInfo != null)
            recodeInfo.entry ++;
        PlayerSetting.SaveClientGameRecodeMessage();
    }

    public static void AddPveExplode(int atlarsId)
    {
        PveRecodeInfo recodeInfo = GetPveRecodeInfoByAtlars(atlarsId);
        if (recodeInfo != null)
            recodeInfo.explode ++;
        PlayerSetting.SaveClientGameRecodeMessage();
    }

    public static void AddPveBattle(int atlarsId)
    {
        PveRecodeInfo recodeInfo = GetPveRecodeInfoByAtlars(atlarsId);
        if (recodeInfo != null)
            recodeInfo.battle ++;
        PlayerSetting.SaveClientGameRecodeMessage();
    }

    public static void AddPveArmyDie(int atlarsId, int num)
    {
        PveRecodeInfo recodeInfo = GetPveRecodeInfoByAtlars(atlarsId);
        if (recodeInfo != null)
            recodeInfo.armyDie += num;
        PlayerSetting.SaveClientGameRecodeMessage();
    }

    public static void AddPveDrop(int atlarsId)
    {
        PveRecodeInfo recodeInfo = GetPveRecodeInfoByAtlars(atlarsId);
        if (recodeInfo != null)
            recodeInfo.drop ++;
        PlayerSetting.SaveClientGameRecodeMessage();
    }
    
    public static void AddPlayerResUpdate(int atlarsId, int[] resIdArray, int[] resNumArray)
    {
        PveRecodeInfo recodeInfo = GetPveRecodeInfoByAtlars(atlarsId);
        if (recodeInfo != null)
        {
            for (int i = 0; i < resIdArray.Length; i ++)
            {
                switch (resIdArray[i])
                {
                    case 1:recodeInfo.gold += resNumArray[i];break;
                    case 2:recodeInfo.stone += resNumArray[i];break;
                    case 3:recodeInfo.wood += resNumArray[i];break;
                    case 4:recodeInfo.metal += resNumArray[i];break;
                    case 5:recodeInfo.soldier += resNumArray[i];break;
                    case 6:recodeInfo.armyExp += resNumArray[i];break;
                    case 7:recodeInfo.lordExp += resNumArray[i];break;
                }
            }
        }
        PlayerSetting.SaveClientGameRecodeMessage();
    }
    
    public static PveRecodeInfo GetPveRecodeInfoById(int id)
    {
        switch (id)
        {
            case 1: return debugGameRecodeInfos.pve1;
            case 2: return debugGameRecodeInfos.pve2;
            case 3: return debugGameRecodeInfos.pve3;
            case 4: return debugGameRecodeInfos.pve4;
            case 5: return debugGameRecodeInfos.pve5;
            case 6: return debugGameRecodeInfos.pve6;
            case 7: return debugGameRecodeInfos.pve7;
            case 8: return debugGameRecodeInfos.pve8;
            default: return null;
        }
    }

    public static void UpdateHcInfo()
    {
    
    }
}
