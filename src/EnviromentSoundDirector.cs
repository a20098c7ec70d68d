/*
 * Switches the scene between day and night by toggling two groups of sound objects and a
 * star-flare object, following the isNight flag of JBNetworkGlobalInfo.mInstance. Start applies
 * the current flag once without calling Play on anything. Update then polls the flag every frame
 * and reapplies the switch only when it differs from the last value handled, explicitly starting
 * the AudioSource of each sound object it newly activates.
 */
using UnityEngine;

public class EnviromentSoundDirector : MonoBehaviour
{
    private bool isNight;
    /// <summary>
    /// Last flag handled by Update; it starts false, so a night start is reapplied once on the
    /// first frame while a day start is not.
    /// </summary>
    private bool preIsNight;
    public GameObject[] DaySound;
    public GameObject[] NightSound;
    public GameObject starFlarePrefab;
    private GameObject starFlare;

    // Start is called before the first frame update
    void Start()
    {
        // The flare is created once here and is only shown while it is night.
        this.starFlare = GameObject.Instantiate(starFlarePrefab, new Vector3(0, 0, 0), Quaternion.identity);
        if (JBNetworkGlobalInfo.mInstance != null) {
            this.isNight = JBNetworkGlobalInfo.mInstance.isNight;
        }
        if (this.isNight) {
            for (int i = 0; i < NightSound.Length; i++) {
                if (!NightSound[i].activeSelf)
                    NightSound[i].SetActive(true);
            }

            for (int i = 0; i < DaySound.Length; i++) {
                DaySound[i].SetActive(false);
            }

            starFlare.SetActive(true);
        } else {
            for (int i = 0; i < NightSound.Length; i++) {
                NightSound[i].SetActive(false);
            }

            for (int i = 0; i < DaySound.Length; i++) {
                if (!DaySound[i].activeSelf)
                    DaySound[i].SetActive(true);
            }

            starFlare.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (JBNetworkGlobalInfo.mInstance != null) {
            this.isNight = JBNetworkGlobalInfo.mInstance.isNight;
        }
        if (this.preIsNight != this.isNight) {
            this.preIsNight = this.isNight;
            if (this.isNight) {
                for (int i = 0; i < NightSound.Length; i++) {
                    if (!NightSound[i].activeSelf) {
                        NightSound[i].SetActive(true);
                        // Each night sound object needs an AudioSource; objects that were already
                        // active are left as they are, without a restart.
                        NightSound[i].GetComponent<AudioSource>().Play();
                    }
                }

                for (int i = 0; i < DaySound.Length; i++) {
                    DaySound[i].SetActive(false);
                }

                starFlare.SetActive(true);
            } else {
                for (int i = 0; i < NightSound.Length; i++) {
                    NightSound[i].SetActive(false);
                }

                for (int i = 0; i < DaySound.Length; i++) {
                    if (!DaySound[i].activeSelf) {
                        DaySound[i].SetActive(true);
                        DaySound[i].GetComponent<AudioSource>().Play();
                    }
                }

                starFlare.SetActive(false);
            }
        }
    }
}
