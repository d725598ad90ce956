/*
 * Holds the fly-mode settings and runtime state. It drops fly bubbles onto tiles at chosen gas
 * stations and, while fly mode lasts, fills the track ahead of the player with rows of gold coins
 * and rubies read from a text pattern. EnableGenerateCoin sets the starting row, the pattern
 * offset and the number of rows. Update then adds rows as the player advances until that number is
 * reached, and DisableGenerateCoin records time, mileage and score statistics for the flight. Rows
 * sit every m_CoinSpacing units of world z and are numbered by z divided by that spacing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FlyItemConfig
{
    private const int m_TileLength = 300;
    /// <summary>
    /// 角色能飞的高度
    /// </summary>
    public float m_PlayerFlyHeight = 5.5f;
    /// <summary>
    /// 角色拥有的碰撞体的size
    /// </summary>
    public Vector3 m_PlayerColliderSize = new Vector3(7f, 3.5f, 3f);
    /// <summary>
    /// 金币间隔
    /// </summary>
    public float m_CoinSpacing = 5f;
    /// <summary>
    /// 在自己前面多少距离生成金币
    /// </summary>
    public int m_CreateDistanceByPlayer = 150;
    /// <summary>
    /// 可以出现飞行模式泡泡的加油站标记
    /// </summary>
    public List<int> m_AppearGasStationIndex = new List<int>();
    public GameObject template;
    [System.NonSerialized]
    [HideInInspector]
    public ssObjectPool pool;
    /// <summary>
    /// 停在空中的金币
    /// </summary>
    [HideInInspector]
    public ssObjectPool m_GoldenCoinPool;
    /// <summary>
    /// 停在空中的宝石
    /// </summary>
    [HideInInspector]
    public ssObjectPool m_RubyCoinPool;
    /// <summary>
    /// 需要生成的金币行数
    /// </summary>
    private IntCrypto rowNum = new IntCrypto(0);

    private int m_StartCoinRowNum;   // 上次广播金币的行数
    private int m_FlyCoinDataRowNum;// 当前广播金币的coindata开始行数
    private float CooledTime;

    public GameObject m_GoldenCoinTemplate;
    public GameObject m_RubyTemplate;
    public GameObject m_WindTemplate;
    /// <summary>
    /// Takes the runtime pools from the templates' ssObjectPool components; the guard checks
    /// template and m_RubyTemplate, but m_GoldenCoinTemplate is used as well.
    /// </summary>
    public void Init()
    {
        if (template != null && m_RubyTemplate != null)
        {
            pool = template.GetComponent<ssObjectPool>().RuntimePool;
            m_GoldenCoinPool = m_GoldenCoinTemplate.GetComponent<ssObjectPool>().RuntimePool;
            m_RubyCoinPool = m_RubyTemplate.GetComponent<ssObjectPool>().RuntimePool;
        }
    }

    public void Clear()
    {
        pool = null;
    }

    /// <summary>
    /// Only the front of m_AppearGasStationIndex is checked and then removed. Each call consumes at
    /// most one entry, so the list is read as ascending gas stage indices.
    /// </summary>
    public void PutFlyBufferItem(GameObject Tile, int gasStageIndex)
    {
        if (m_AppearGasStationIndex.Count == 0 || gasStageIndex < m_AppearGasStationIndex[0])
            return;

        m_AppearGasStationIndex.RemoveAt(0);

        // 随机整体放置气泡的z坐标，让飞行道具的分布不那么齐整.
        float posz = UnityEngine.Random.Range(200f, 220f);
        // Five bubbles at x = -10, -5, 0, 5 and 10 in tile space, all at the same random z.
        for (int i = -2; i <= 2; i++)
        {
            GameObject go = ssGameWorld.Clone(pool, Tile.transform);
            if (go)
            {
                go.transform.localPosition = new Vector3(i * 5, 0.5f, posz);
                CooledTime = Time.time;
            }
        }
    }

    private bool bGenerateCoin = false;
    private float m_EffectDuration = 0;
    private float m_CreateCoinStartTime = 0;//创建金币的开始时间
    /// <summary>
    /// Coins are made up to 150 units ahead of the player. For example, with spacing 5, start row
    /// 60 and 0 rows made, a player at z 160 has a border at 310 &gt; 300, so rowCoinNum = 62 and
    /// two rows are added, at z 300 and 305.
    /// </summary>
    public void Update()
    {
        if (bGenerateCoin)
        {
            MileageThisTime += Time.deltaTime*ssPlayerVehicle.Instance.Velocity.z;
            // 玩家前面要创建金币的距离
            float borderCoinZ = m_CreateDistanceByPlayer + ssPlayerVehicle.Instance.Position.z;
            // 如果玩家前面要创建金币的距离 > 现在正在创建金币的最前面的列
            if (borderCoinZ > (m_StartCoinRowNum + rowCount)*m_CoinSpacing)
            {
                // 玩家前面要创建金币的距离 / 每列创金币的距离 = 玩家前面要创建金币的距离的最左边列数
                int rowCoinNum = (int) (borderCoinZ / m_CoinSpacing);
                // 距离差 = 玩家前面要创建金币的距离的最左边列数 - 已经创建金币的列数
                int complementCoinLines = rowCoinNum - rowCount - m_StartCoinRowNum;
                
                // 计算需要补充多少行
                for (int i = 0; i < complementCoinLines; i++)
                {
                    Vector3 pos = ssUtil.ZeroVect;
                    // The tile is looked up at the border z, not at each row's z. If no track is
                    // found, the row is skipped without advancing rowCount, so it is retried next
                    // frame.
                    ssTrackManager.TrackInfo track = ssTrackManager.Instance.GetTrackInfoByZ(borderCoinZ);

                    if (track != null)
                    {
                        Transform tileTrans = track.pool.gameObject.transform;

                        // 获取基于轨道的z坐标
                        pos.z = (m_StartCoinRowNum + rowCount)*m_CoinSpacing - tileTrans.localPosition.z;
                        // 金币统一设定在玩家的0.5m下方飞行高度
                        pos.y = m_PlayerFlyHeight - 0.5f;

                        int j = 0;
                        int generateNum = 0;
                        GameObject go;
                        // Each row reads 9 pattern characters: '1' makes a gold coin, '2' a ruby,
                        // anything else nothing. Coins sit at x = -10 to 10 in steps of 2.5.
                        while (j < 9)
                        {
                            pos.x = (j-4)*2.5f;
                            char c = ssPlayerProfile.Instance.m_FlyModeCoinData[m_FlyCoinDataRowNum*9+j];
                            if (c == '1')
                            {
                                go = ssGameWorld.Clone(m_GoldenCoinPool, tileTrans);
                                go.GetComponent<ssGoldCoin>().DelayPlayAnim(0.2f);
                                go.transform.localPosition = pos;
                            }
                            else if (c == '2')
                            {
                                go = ssGameWorld.Clone(m_RubyCoinPool, tileTrans);
                                go.GetComponent<Ruby>().DelayPlayAnim(0.2f);
                                go.transform.localPosition = pos;
                            }

                            j++;
                            generateNum++;
                        }
                        m_FlyCoinDataRowNum++;
                        // The pattern wraps to its first row after the last full 9-character row.
                        if (m_FlyCoinDataRowNum >= ssPlayerProfile.Instance.m_FlyModeCoinData.Count / 9)
                        {
                            m_FlyCoinDataRowNum = 0;
                        }
                        rowCount++;
                        // Generation stops at rowNum rows. A rowNum of zero or less still yields
                        // one row, because rowCount is 1 when it is first compared.
                        if (rowCount >= rowNum.Value)
                        {
                          bGenerateCoin = false;
                          break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Caps the buffer life at 6 s. For example, with speed 100: (6 × 100 - 150) / 5 - 10 = 80
    /// rows.
    /// </summary>
    public void EnableGenerateCoin(float bufferlife, float flySpeed)
    {
        bGenerateCoin = true;
        if (bufferlife > 6.0f)
        {
            bufferlife = 6.0f;
        }

        m_EffectDuration = bufferlife;

        // 上次我前方轨道停止广播的位置
        float borderCoinZ = m_CreateDistanceByPlayer + ssPlayerVehicle.Instance.Position.z;
        m_StartCoinRowNum = (int) (borderCoinZ/m_CoinSpacing);

        // Starts the pattern at a random multiple of 10 rows. With 100 pattern rows this is 0, 10,
        // … 90; with fewer than 10 rows, Range(0, 0) gives 0.
        m_FlyCoinDataRowNum = Random.Range(0, ssPlayerProfile.Instance.m_FlyModeCoinData.Count / 9 / 10) * 10;
        m_CreateCoinStartTime = Time.time;
        rowNum.Value = (int)((bufferlife * flySpeed - m_CreateDistanceByPlayer) / m_CoinSpacing) - 10;//多减10行金币 提前10行消失金币,因为过渡模式时间不足
        rowCount = 0;
        GameDataStaticMgr.IncFlyModeCount();
        GameDataStaticMgr.m_FlyModePickGoldOnce = 0;
        EnterScore = ssScoreMgr.Instance.Score;
        FirstEnterTime = Time.time;
        MileageThisTime = 0;
    }
    /// <summary>
    /// Updates the longest time and the longest and shortest mileage across flights, then reports
    /// them together with this flight's gold count and the score gained since EnableGenerateCoin.
    /// </summary>
    public void DisableGenerateCoin()
    {
        float temp = Time.time - FirstEnterTime;
        if (temp > FlyModeMaxTimeOnce)
        {
            FlyModeMaxTimeOnce = temp;
        }
        if (MileageThisTime > FlyModeMaxMileage)
        {
            FlyModeMaxMileage = MileageThisTime;
        }
        if (MileageThisTime < FlyModeMinMileage)
        {
            FlyModeMinMileage = MileageThisTime;
        }
        GameDataStaticMgr.SetFlyInformation(temp, MileageThisTime, FlyModeMaxTimeOnce, FlyModeMaxMileage,
                                            FlyModeMinMileage, GameDataStaticMgr.m_FlyModePickGoldOnce,
                                            ssScoreMgr.Instance.Score - EnterScore);
    }
    /// <summary>
    /// Starts very large, so the first flight's mileage becomes the minimum.
    /// </summary>
    float FlyModeMinMileage = 10000000f;
    int rowCount = 0;
    private float MileageThisTime = 0;
    private float FirstEnterTime = 0.0f;
    private int EnterScore = 0;
    private float FlyModeMaxTimeOnce = 0.0f;
    private float FlyModeMaxMileage = 0.0f;
}
