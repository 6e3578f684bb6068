/*
 * Gathers shared constants: scene names, BloodColor colours, animator state names, tween times,
 * scene change codes, role heights, NPC name keys, setting keys and challenge names. Most classes
 * hold only const fields, whose values are compiled into the code that uses them, so changing one
 * needs that code rebuilt. CeleMonCahllange adds id properties that choose between two numbers by
 * calling InstanceHolder.IsVersion2 on every read. HdData is a small serializable pair of
 * integers.
 */
using UnityEngine;

/// <summary>
/// 场景名
/// </summary>
public class SceneName
{
    public const string Loading = "Loading";
    /// <summary>
    /// The field CreRole holds "CreateRole", so rename scenes by value, not by field name.
    /// </summary>
    public const string CreRole = "CreateRole";
    public const string Logo = "Logo";
    public const string Start = "Start";
    public const string Play = "Play";
    public const string LanSys = "LanSys";
}

public class BloodColor
{
    /// <summary>
    /// 橙色
    /// </summary>
    public static Color lowColor = new Color(252/255f,117/255f,21/255f);
    /// <summary>
    /// 绿色
    /// </summary>
    public static Color fullColor = new Color(138/255f,1,30/255f);
}
/// <summary>
/// 动画名
/// </summary>
public class SAnimatorName
{
    /// <summary>
    /// Each value equals its field name, and every pose comes in back, forward and right variants.
    /// </summary>
    public const string idle_back = "idle_back";
    public const string idle_forward = "idle_forward";
    public const string idle_right = "idle_right";
    
    public const string walk_back = "walk_back";
    public const string walk_forward = "walk_forward";
    public const string walk_right = "walk_right";

    public const string run_back = "run_back";
    public const string run_forward = "run_forward";
    public const string run_right = "run_right";

    /// <summary>
    /// Bicycle idle states are separate names from the bicycle moving states.
    /// </summary>
    public const string bicycle_idle_back="bicycle_idle_back";
    public const string bicycle_idle_forward="bicycle_idle_forward";
    public const string bicycle_idle_right="bicycle_idle_right";

    public const string bicycle_back="bicycle_back";
    public const string bicycle_forward="bicycle_forward";
    public const string bicycle_right="bicycle_right";

    public const string fishing_back="fishing_back";
    public const string fishing_forward="fishing_forward";
    public const string fishing_right="fishing_right";

    public const string fishing_finish_back="fishing_finish_back";
    public const string fishing_finish_forward="fishing_finish_forward";
    public const string fishing_finish_right="fishing_finish_right";

    public const string swim_back="swim_back";
    public const string swim_forward="swim_forward";
    public const string swim_right="swim_right";
    public const string swim_idle_back="swim_idle_back";
    public const string swim_idle_forward="swim_idle_forward";
    public const string swim_idle_right="swim_idle_right";
}

public class PlayTweenTime
{
    /// <summary>
    /// 走路
    /// </summary>
    public const float walk = 0.3f;
    /// <summary>
    /// The values shrink from walk (0.3) to run (0.17) to bicycle (0.093), so faster movement gets
    /// a shorter tween time.
    /// </summary>
    public const float run = 0.17f;
    public const float bicycle = 0.093f;
    public const float Jump = 0.15f;
    /// <summary>
    /// Dialogue has the smallest value here, 0.05.
    /// </summary>
    public const float dialogue = 0.05f;
}

/// <summary>
/// 场景切换
/// </summary>
public class SceneChange
{
    /// <summary>
    /// The codes are not contiguous: 0 through 4, then 22 and 33. Callers must compare exact values
    /// rather than treat them as a range.
    /// </summary>
    public const int LogoToStart = 0;
    public const int StartToCRole = 1;
    public const int CRoleToPlay = 2;
    public const int PlayToPlay = 3;
    public const int StartToPlay = 4;
    public const int PlayToLanSys = 22;
    public const int LanSysToPlay = 33;
}

/// <summary>
/// 角色高度 
/// </summary>
public class RoleHeight
{
    /// <summary>
    /// The bicycle height is 0.6 more than the normal height.
    /// </summary>
    public const float normal = 4.6f;
    public const float bicycle = 5.2f;
}

/// <summary>
/// NPC名字表
/// </summary>
public class NPCNameKey
{
    /// <summary>
    /// fnl男
    /// </summary>
    public const string fnl_member1_man = "k14050";
    /// <summary>
    /// fnl成员2女
    /// </summary>
    public const string fnl_member2_woman = "k14082";
    /// <summary>
    /// 布比
    /// </summary>
    public const string Monster_Bubi = "k13017";
    public const string Monster_Reim = "k14001";

    //秘林族成员
    public const string Student1 = "k12109";

    //老师
    public const string Teacher = "k10104";

    //老板
    public const string Boss1 = "k12119";

    //员工1
    public const string Employee1 = "k12112";
    /// <summary>
    /// Each value is the letter k followed by five digits. Values are not kept in numeric order, so
    /// search the whole class before adding a key.
    /// </summary>
    public const string Sister = "k10001";
    public const string Betsy = "k10003";
    public const string Rival = "k10004";
    public const string Ezeno = "k10005";
    public const string Martha = "k10006";
    public const string Darkelu = "k10007";
    public const string ClineDoctor = "k10008";

    /// <summary>
    /// 雅思爷爷
    /// </summary>
    public const string YasiGrandpa = "k10009";
    /// <summary>
    /// 雌雄鉴定师
    /// </summary>
    public const string Yasi = "k10010";
    public const string Colline = "k10011";
    /// <summary>
    /// 安娜姐姐
    /// </summary>
    public const string Anna = "k10012";
    public const string Zoe = "k10013";
    public const string Monika = "k10014";
    public const string Billy = "k10015";
    public const string Hetty = "k10016";
    public const string Mondo = "k10017";
    public const string Hans = "k10018";
    public const string Yiyi = "k10019";
    public const string Duoer = "k10020";
    public const string Miranda = "k10021";
    public const string Gena = "k10022";
    public const string Borg = "k10023";
    public const string MysteryMen = "k10024";
    public const string Muhang = "k10025";
    public const string Xueli = "k10026";
    public const string Dives = "k10027";
    public const string Kaisi = "k10028";
    public const string Caesar = "k10029";
    public const string KanShouNPC = "k10030";
    public const string Yanhao = "k10031";
    public const string SuleCastellan = "k10032";
    public const string Kardsan = "k10033";
    public const string OldBuddy = "k10034";
    public const string Yaoyao = "k10035";
    public const string Eall = "k10036";
    public const string Amy = "k10038";
    public const string Pirou = "k10039";
    public const string Teddy = "k10040";
    public const string PuTiOldMan = "k10041";
    public const string Dene = "k10042";
    public const string Mark = "k10043";
    public const string Lili = "k10044";
    public const string Iven = "k10045";
    public const string Allen = "k10046";
    public const string Bella = "k10047";
    public const string Alas = "k10048";
    public const string Carol = "k10051";
    public const string Lubi = "k10052";
    public const string Sandy = "k10053";
    public const string Sinaike = "k10054";
    public const string Heidi = "k10055";
    public const string Kevin = "k10056";
    public const string TaoBo = "k10057";
    public const string Youbei = "k10058";
    public const string Kim = "k10059";
    public const string ManLin = "k10060";
    public const string SaiXi = "k10061";
    public const string Benson = "k10062";
    public const string YaLi = "k10063";
    public const string TapBo = "k10066";
    public const string FuRen = "k10067";
    public const string DanNiEr = "k10068";
    public const string Fisher = "k10069";
    public const string Bote = "k10070";
    public const string Barbara = "k11014";
    public const string George = "k11069";
    public const string Maige = "k11033";
    public const string Lulu = "k11043";
    public const string RuiLi = "k11045";
    public const string YiBuLan = "k12029";
    public const string Nike = "k12080";
    public const string Mojie = "k11081";
    public const string William = "k12095";
    public const string Hogan = "k12108";
    public const string Butler = "k14015";
    public const string halenDoctor = "k14016";
    public const string Lani = "k14023";
    public const string Alimu = "k10074";
    public const string Mamati = "k10075";
    public const string Abuliti = "k10076";
    public const string Adili = "k10077";
    public const string Houtu = "k10078";
    public const string Intercept0 = "k15022";
    public const string XiRuiEr = "k13029";
    public const string LiLei = "k15047";
    public const string XiLa = "k15017";
    public const string XinDi = "k10079";
    public const string OldWomen = "k12125";

    //控卡师
    public const string DoctorAssistant = "k16001";

    //金姐
    public const string GoldGirl = "k16002";

    //G金姐
    public const string GGoldGirl = "k16105";

    //军团干部
    public const string LegionElite = "k16003";

    //军团队员
    public const string LegionMember="k16016";

    //武玛
    public const string FightMan = "k16004";

    //超能者
    public const string RegimenBoss = "k14038";

    //超能者队医
    public const string RegimenDoctor = "k16005";

    //超能者士兵1
    public const string Pk16107 = "k16107";

    //超能者士兵2
    public const string Pk16108 = "k16108";

    //超能者士兵3
    public const string Pk16109 = "k16109";

    //联盟冠军
    public const string LeagueChampion = "k16006";

    //山姆大叔
    public const string UncleSam = "k12113";

    //汤尼
    public const string Tony = "k11053";

    //代理负责人
    public const string TreeManager = "k10105";

    //智慧老人
    public const string ZhiHuiOldman = "k10106";
}


///<summary>
//系统设置 Key
//</summary>
public class SystemSettingKey{
	///<summary>
	///游戏背景音乐开关Key
	///</summary>
	public const string BackGround_M_Switch="BackGround_Music_Switch";
	///<summary>
	///游戏音效开关Key
	///</summary>
	public const string BackGround_S_Switch="BackGround_Sound_Switch";
	///<summary>
	///游戏背景音乐音量
	///</summary>
	public const string BackGround_Music = "BackGround_Music";
	///<summary>
	///游戏背景音效音量
	///</summary>
	public const string BackGround_Sound = "BackGround_Sound";
	///<summary>
	///操作方式
	///</summary>
	public const string oldOperation = "oldOperation";

    /// <summary>
    /// Only the string values identify these settings; LanguageKey's value has an underscore that
    /// its field name lacks.
    /// </summary>
    public const string LanguageKey = "Language_Key";

    public const string ShowVideoBtnKey = "ShowVideoBtnKey";
}
/// <summary>
/// 派卡曼8星怪兽挑战赛
/// </summary>
public class CeleMonCahllange
{
    public const string Fire = "Fire";
    public const string Water = "Water";
    public const string Wood = "Wood";
    public const string Wind = "Wind";
    public const string Machine = "Machine";
    public const string Thunder = "Thunder";
    public const string Soil = "Soil";
    public const string Wrestle = "Wrestle";
    public const string LightM = "LightM";
    public const string DarkM = "DarkM";
    public const string TimeSpace = "TimeSpace";
    public static int WaterId
    {
        get
        {
            // IsVersion2 is called on every read, so the id follows its current result: WaterId is
            // 10156 when it returns true and 10070 otherwise.
            if (InstanceHolder.IsVersion2())
            {
                return 10156;
            }

            return 10070;
        }
    }
    /// <summary>
    /// 重武
    /// </summary>
    public static int WindId
    {
        get
        {
            if (InstanceHolder.IsVersion2())
            {
                return 10153;
            }

            return 10071;
        }
    }
    public static int FireId
    {
        get
        {
            // FireId follows the same pattern: 10159 when IsVersion2 is true, 10072 otherwise.
            if (InstanceHolder.IsVersion2())
            {
                return 10159;
            }

            return 10072;
        }

    }
    /// <summary>
    /// 风气
    /// </summary>
    public static int WoodId
    {
        get
        {
            if (InstanceHolder.IsVersion2())
            {
                return 10155;
            }

            return 10073;
        }
    }
    /// <summary>
    /// 格斗
    /// </summary>
    public static int MachineId
    {
        get
        {
            if (InstanceHolder.IsVersion2())
            {
                return 10154;
            }

            return 10089;
        }
    }
    public static int ThunderId
    {
        get
        {
            if (InstanceHolder.IsVersion2())
            {
                return 10158;
            }

            return 10108;
        }
    }
    /// <summary>
    /// 钢宝
    /// </summary>
    public static int SoilId
    {
        get
        {
            if (InstanceHolder.IsVersion2())
            {
                return 10157;
            }

            return 10127;
        }
    }
    public static int WrestleId
    {
        get
        {
            // Both branches return 10178, so WrestleId is the same in either version.
            if (InstanceHolder.IsVersion2())
            {
                return 10178;
            }

            return 10178;
        }
    }
    /// <summary>
    /// TimeSpaceId is always 10128 and never calls IsVersion2.
    /// </summary>
    public static int TimeSpaceId
    { get { return 10128; } }
}
/// <summary>
/// The Serializable attribute lets Unity and .NET serializers store the two public int fields.
/// </summary>
[System.Serializable]
public class HdData
{

    public int hdID;
    public int hdDat;
}
