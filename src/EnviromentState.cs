/*
 * Drives a day/night lighting cycle from a seven-entry keyframe table of directional light colour,
 * intensity and pitch, ambient colour and intensity, and procedural skybox settings. The cycle
 * position is JBNetworkGlobalInfo.mInstance.dayOrNightPastTime wrapped to 0..1200. Start fills the
 * tables and band boundaries, then Init applies entry 0, caches the shader property IDs and
 * parents a sun flare to the light. At most once every checkTimeCount seconds, Update finds the
 * band holding the cycle position and calls SetState to blend from that band's entry toward the
 * next one, or SetNightState to hold the final night values.
 */
using UnityEngine;

public class EnviromentState : MonoBehaviour
{
    public Light directLight;
    public Material skyBox;
    /// <summary>
    /// Seconds between lighting refreshes; between refreshes the scene keeps the last applied
    /// values, even across a band boundary.
    /// </summary>
    public float checkTimeCount = 10f;
    /// <summary>
    /// Shared by every band and not reset when the band changes, so the first refresh in a new band
    /// can come sooner than checkTimeCount after entering it.
    /// </summary>
    private float checkTime;
    // Start is called before the first frame update

    private float DayTimerFactor = 1f; //白天与不设计总时间的系数

    /// <summary>
    /// 每天时段的计时，分别是 
    /// 黎明，8~9
    /// 清晨，最好的时光, 10~11
    /// 白天， 12~19
    /// 黄昏， 20~21
    /// 日暮， 22~23
    /// 深夜， 0~3
    /// 午夜  4~7
    /// </summary>
    public float[] DayTimer;
    /// <summary>
    /// Kept in a field because SetState reads it to compute its blend factor.
    /// </summary>
    private float curtime;

    /// <summary>
    /// 方向光的参数值
    /// </summary>
    public Color[] lightColor;
    public float[] lightIntensity;
    /// <summary>
    /// X rotations in degrees, applied per band as steps rather than blended.
    /// </summary>
    public float[]lightDir;

    /// <summary>
    /// 环境光的参数值
    /// </summary>
    public Color[] ambientColor;
    public float[] ambientIntensity;

    /// <summary>
    /// 天空球的参数值
    /// </summary>
    private int SunsizeID;
    private int AtmoshpereThicknessID;
    private int SkyTintID;
    private int GroundID;
    /// <summary>
    /// Filled by Init; SetState and SetNightState rely on Init having run first.
    /// </summary>
    private int ExposureID;

    public float[] skyBox_sunsize;
    public float[] skyBox_atomspere;
    public Color[] skyBox_skytint;
    public Color[] skyBox_ground;
    public float[] skyBox_exposure;


    public GameObject sunFlarePrefab;
    private GameObject sunFlare;

    void Start()
    {
        // Start overwrites directLight and every public table, so the keyframes are edited in this
        // method; each table holds seven entries because SetState indexes 0 to 6.
        this.directLight = GameObject.Find("zhudengguang").GetComponent<Light>();
        lightColor = new Color[] { new Color(187f / 255f, 191f / 255f, 191f / 255f,1),
            new Color(166f / 255f, 246f / 255f, 253f / 255f,1),
            new Color(1, 1, 1, 1),
            new Color(222f / 255f, 222f / 255f, 222f / 255f, 1),
            new Color(1, 130f / 255f, 60f / 255f,1),
            new Color(20f / 255f, 20f / 255f, 20f/ 255f, 1),
            new Color(12f / 255f, 12f / 255f, 12f/ 255f, 1)
        };
        lightIntensity = new float[]{ 0.5f, 0.8f, 1.4f, 1.4f, 1.0f, 0.6f, 0.2f };
        lightDir = new float[] { 30, 30f, 80f, 100f, 150, 170f, 0 };

        ambientColor = new Color[] { new Color(1, 1, 1,1), new Color(1, 1, 1, 1), new Color(1,1,1,1),
            new Color(220f / 255f, 220f / 255f, 220f/ 255f, 1),
            new Color(200f / 255f, 200f/ 255f, 200f / 255f, 1),
            new Color(170f / 255f, 170f / 255f, 170f / 255f, 1),
            new Color(158f / 255f, 158f / 255f, 158f / 255f, 1)
        };
        ambientIntensity = new float[] { 0.6f,   1.0f, 1.2f, 1.0f, 0.8f, 0.5f, 0.4f };

        skyBox_sunsize = new float[]{ 0.1f, 0.001f, 0.001f, 0.001f, 0.001f, 0.001f, 0.001f };
        skyBox_atomspere = new float[] { 1f,   0.65f, 0.77f, 0.77f, 2.2f, 0.65f, 0.65f };
        skyBox_skytint = new Color[] {
            new Color(230f / 255f, 230f / 255f, 230f / 255f, 1),
            new Color(63f / 255f, 175f / 255f, 253f / 255f, 1),
            new Color(63f / 255f, 175f / 255f, 255f / 255f, 1),
            new Color(63f / 255f, 175f / 255f, 230f / 255f, 1),
            new Color(78f / 255f, 79f / 255f, 71f / 255f, 1),
            new Color(100f / 255f, 100f / 255f, 100f / 255f, 1),
            new Color(5f / 255f, 5f / 255f, 5f / 255f, 1),
        };
        skyBox_ground = new Color[] {
            new Color(9f / 255f, 109f / 255f, 193 / 255f, 1),
            new Color(9f / 255f, 109f / 255f, 193 / 255f, 1),
            new Color(9f / 255f, 109f / 255f, 193 / 255f, 1),
            new Color(9f / 255f, 109f / 255f, 193 / 255f, 1),
            new Color(9f / 255f, 109f / 255f, 193 / 255f, 1),
            new Color(9f / 255f, 109f / 255f, 193 / 255f, 1),
            new Color(9f / 255f, 109f / 255f, 193 / 255f, 1),
        };
        skyBox_exposure = new float[]{ 0.2f, 0.8f, 1.2f, 1.2f, 1.4f, 0.3f, 0.1f};

        // Upper bounds of the seven bands in cycle units; with DayTimerFactor 1 they are 60, 120,
        // 420, 720, 780, 840 and 1200, and band 0 starts at 0.
        this.DayTimer = new float[] { 60f * DayTimerFactor, 120f * DayTimerFactor, 420f * DayTimerFactor, 720f * DayTimerFactor, 780f * DayTimerFactor, 840f * DayTimerFactor, 1200f * DayTimerFactor };
        Init();
    }

    /// <summary>
    /// Applies entry 0 directly, except the sun size, which takes entry 1, so the scene has a
    /// defined look before the first refresh.
    /// </summary>
    void Init() {
        //方向光
        this.directLight.color = lightColor[0];
        this.directLight.intensity = lightIntensity[0];
        this.directLight.transform.localEulerAngles = new Vector3(lightDir[0], 0, 0);
        this.directLight.transform.position = Vector3.zero;
        this.sunFlare = GameObject.Instantiate(sunFlarePrefab, new Vector3(0, 0, 0), Quaternion.identity);
        this.sunFlare.transform.parent = this.directLight.transform;
        // Places the flare 400 units along the light's negative local forward axis, so it turns
        // with the light and sits on the side the light shines from.
        this.sunFlare.transform.localPosition = new Vector3(0, 0, -400);
        this.sunFlare.transform.localEulerAngles = new Vector3(0, 0, 0);
        //环境光
        RenderSettings.ambientIntensity = this.ambientIntensity[0];
        RenderSettings.ambientSkyColor = this.ambientColor[0];
        //天空球
        SunsizeID     = Shader.PropertyToID("_SunSize");
        AtmoshpereThicknessID = Shader.PropertyToID("_AtmosphereThickness");
        SkyTintID     = Shader.PropertyToID("_SkyTint");
        GroundID      = Shader.PropertyToID("_GroundColor");
        ExposureID    = Shader.PropertyToID("_Exposure");
        this.skyBox.SetFloat(SunsizeID, skyBox_sunsize[1]);
        this.skyBox.SetFloat(AtmoshpereThicknessID, skyBox_atomspere[0]);
        this.skyBox.SetColor(SkyTintID, skyBox_skytint[0]);
        this.skyBox.SetColor(GroundID, skyBox_ground[0]);
        this.skyBox.SetFloat(ExposureID, skyBox_exposure[0]);
    }

    void Update()
    {

        if (JBNetworkGlobalInfo.mInstance == null) {
            return;
        }
        // Until pastTime is positive nothing is refreshed and the Init values stay in place.
        if (JBNetworkGlobalInfo.mInstance.pastTime > 0) {
            // Wraps the cycle position; for example 2730 gives 330, which falls in band 2 (120 to
            // 420).
            this.curtime = JBNetworkGlobalInfo.mInstance.dayOrNightPastTime % 1200;
            if (this.curtime <= this.DayTimer[0]) {
                checkTime += Time.deltaTime;
                if (checkTime > checkTimeCount) {
                    checkTime = 0;
                    SetState(0);
                }
            } else if (this.curtime <= this.DayTimer[1]) {
                checkTime += Time.deltaTime;
                if (checkTime > checkTimeCount) {
                    checkTime = 0;
                    SetState(1);
                }
            } else if (this.curtime <= this.DayTimer[2]) {
                checkTime += Time.deltaTime;
                if (checkTime > checkTimeCount) {
                    checkTime = 0;
                    SetState(2);
                }
            } else if (this.curtime <= this.DayTimer[3]) {
                checkTime += Time.deltaTime;
                if (checkTime > checkTimeCount) {
                    checkTime = 0;
                    SetState(3);
                }
            } else if (this.curtime <= this.DayTimer[4]) {
                checkTime += Time.deltaTime;
                if (checkTime > checkTimeCount) {
                    checkTime = 0;
                    SetState(4);
                }
            } else if (this.curtime <= this.DayTimer[5]) {
                checkTime += Time.deltaTime;
                if (checkTime > checkTimeCount) {
                    checkTime = 0;
                    SetState(5);
                }
            } else if (this.curtime <= this.DayTimer[6]) {
                checkTime += Time.deltaTime;
                if (checkTime > checkTimeCount) {
                    checkTime = 0;
                    // In the last band only the final tenth blends back toward the dawn entry: the
                    // threshold is 840 + 360 × 0.9 = 1164, so a position of 1000 holds night
                    // values through SetNightState(5) while 1182 calls SetState(6).
                    if (this.curtime > this.DayTimer[5] + (this.DayTimer[6] - this.DayTimer[5]) * 0.9f) {
                        SetState(6);
                    } else {
                        SetNightState(5);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Blends each property from entry index toward entry index+1, wrapping 6 to 0, with t =
    /// (curtime − start) / (DayTimer[index] − start), where start is 0 for band 0 and
    /// DayTimer[index−1] otherwise. For example index 2 and curtime 270 give t = 150 / 300 = 0.5,
    /// so ambient intensity becomes 1.1, halfway from 1.2 to 1.0. Mathf.Lerp and Color.Lerp clamp t
    /// to 0..1.
    /// </summary>
    private void SetState(int index) {
        this.directLight.color = Color.Lerp(lightColor[index], lightColor[(index + 1) > 6 ? 0 : (index + 1)], (this.curtime - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])) / (DayTimer[index] - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])));
        this.directLight.intensity = Mathf.Lerp(lightIntensity[index], lightIntensity[(index + 1) > 6 ? 0 : (index + 1)], (this.curtime - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])) / (DayTimer[index] - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])));
        this.directLight.transform.localEulerAngles = new Vector3(lightDir[index], 0, 0);
        // The angle is read back from the transform rather than from lightDir; the table's 30 to
        // 150 entries fall inside 29..151, while 170 and 0 fall outside.
        if(this.directLight.transform.localEulerAngles.x >= 29 && this.directLight.transform.localEulerAngles.x <= 151) {
            if (!this.sunFlare.activeSelf) {
                this.sunFlare.SetActive(true);
            }
        } else {
            if (this.sunFlare.activeSelf) {
                this.sunFlare.SetActive(false);
            }
        }

        RenderSettings.ambientIntensity = Mathf.Lerp(ambientIntensity[index], ambientIntensity[(index + 1) > 6 ? 0 : (index + 1)], (this.curtime - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])) / (DayTimer[index] - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])));
        RenderSettings.ambientSkyColor = Color.Lerp(ambientColor[index], ambientColor[(index + 1) > 6 ? 0 : (index + 1)], (this.curtime - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])) / (DayTimer[index] - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])));
        // Sun size is not blended: it jumps to the next entry, which is 0.1 only while band 6
        // blends toward dawn and 0.001 otherwise.
        skyBox.SetFloat(SunsizeID, skyBox_sunsize[(index + 1) > 6 ? 0 : (index + 1)]);
        skyBox.SetFloat(AtmoshpereThicknessID, Mathf.Lerp(skyBox_atomspere[index], skyBox_atomspere[(index + 1) > 6 ? 0 : (index + 1)], (this.curtime - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])) / (DayTimer[index] - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)]))));
        skyBox.SetColor(SkyTintID, Color.Lerp(skyBox_skytint[index], skyBox_skytint[(index + 1) > 6 ? 0 : (index + 1)], (this.curtime - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])) / (DayTimer[index] - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)]))));
        skyBox.SetColor(GroundID, Color.Lerp(skyBox_ground[index], skyBox_ground[(index + 1) > 6 ? 0 : (index + 1)], (this.curtime - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])) / (DayTimer[index] - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)]))));
        skyBox.SetFloat(ExposureID, Mathf.Lerp(skyBox_exposure[index], skyBox_exposure[(index + 1) > 6 ? 0 : (index + 1)], (this.curtime - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)])) / (DayTimer[index] - ((index - 1) < 0 ? 0 : this.DayTimer[(index - 1)]))));
    }

    /// <summary>
    /// Applies the values of entry index+1 without blending, while the pitch comes from
    /// lightDir[index]; with index 5 that is entry 6 with a 170-degree pitch, which hides the sun
    /// flare.
    /// </summary>
    private void SetNightState(int index) {
        this.directLight.color = lightColor[index + 1];
        this.directLight.intensity = lightIntensity[index + 1];
        this.directLight.transform.localEulerAngles = new Vector3(lightDir[index], 0, 0);
        if (this.directLight.transform.localEulerAngles.x >= 29 && this.directLight.transform.localEulerAngles.x <= 151) {
            if (!this.sunFlare.activeSelf) {
                this.sunFlare.SetActive(true);
            }
        } else {
            if (this.sunFlare.activeSelf) {
                this.sunFlare.SetActive(false);
            }
        }
        RenderSettings.ambientIntensity = ambientIntensity[index + 1];
        RenderSettings.ambientSkyColor = ambientColor[index + 1];
        this.skyBox.SetFloat(SunsizeID, skyBox_sunsize[index + 1]);
        this.skyBox.SetFloat(AtmoshpereThicknessID, skyBox_atomspere[index + 1]);
        this.skyBox.SetColor(SkyTintID, skyBox_skytint[index + 1]);
        this.skyBox.SetColor(GroundID, skyBox_ground[index + 1]);
        this.skyBox.SetFloat(ExposureID, skyBox_exposure[index + 1]);
    }
}
