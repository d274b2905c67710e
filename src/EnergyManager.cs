/*
 * Draws a three-segment energy bar and enables the two ability displays from the shared static
 * energy value. AddEnergy changes that value and keeps it within 0 to 3. Update then redraws the
 * bar each frame, so callers only ever touch the number. Start must run before AddEnergy is first
 * called, because AddEnergy plays its charge sound through the static sound manager reference that
 * Start fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyManager : MonoBehaviour
{
    /// <summary>
    /// Each A rect is a segment's fill, sized in Update to 34 units of height per full unit of
    /// energy in that segment; each B object is shown only while its segment is full.
    /// </summary>
    public RectTransform energy1A;
    public GameObject energy1B;
    public RectTransform energy2A;
    public GameObject energy2B;
    public RectTransform energy3A;
    public GameObject energy3B;
    public Image iconCryoshot;
    public Image iconCryobeam;
    public Text textCryoShot;
    public Text textCryoBeam;
    private SoundEffectManager sfx;
    /// <summary>
    /// Static copy of sfx so the static AddEnergy can reach the sound manager; it stays null until
    /// an instance's Start has run.
    /// </summary>
    private static SoundEffectManager staticSFX;

    /// <summary>
    /// Shared by every instance and starts with one full segment; only AddEnergy clamps it.
    /// </summary>
    public static float energy = 1f;

    void Start()
    {
        sfx = GameObject.Find("SoundEffectManager").GetComponent<SoundEffectManager>();
        staticSFX = sfx;
    }

    void Update()
    {
        // Thresholds are tested from highest down, so exactly one branch applies; a value below
        // zero, possible only by writing energy directly, matches none and leaves the bar as it
        // was.
        if (energy >= 3)
        {
            if (energy1B.activeSelf == false)
            {
                energy1B.SetActive(true);
            }
            if (energy2B.activeSelf == false)
            {
                energy2B.SetActive(true);
            }
            if (energy3B.activeSelf == false)
            {
                energy3B.SetActive(true);
            }
            energy1A.sizeDelta = new Vector2(14, 34);
            energy2A.sizeDelta = new Vector2(14, 34);
            energy3A.sizeDelta = new Vector2(14, 34);
            iconCryobeam.color = new Vector4(1, 1, 1, 1);
            iconCryoshot.color = new Vector4(1, 1, 1, 1);
            textCryoBeam.color = new Vector4(1, 1, 1, 1);
            textCryoShot.color = new Vector4(1, 1, 1, 1);
        }
        else if (energy >= 2)
        {
            if (energy1B.activeSelf == false)
            {
                energy1B.SetActive(true);
            }
            if (energy2B.activeSelf == false)
            {
                energy2B.SetActive(true);
            }
            if (energy3B.activeSelf == true)
            {
                energy3B.SetActive(false);
            }
            energy1A.sizeDelta = new Vector2(14, 34);
            energy2A.sizeDelta = new Vector2(14, 34);
            // Partial third segment: energy 2.5 gives a height of 34 * 0.5 = 17.
            energy3A.sizeDelta = new Vector2(14, 34 * (energy - 2));
            iconCryobeam.color = new Vector4(1, 1, 1, 1);
            iconCryoshot.color = new Vector4(1, 1, 1, 1);
            textCryoBeam.color = new Vector4(1, 1, 1, 1);
            textCryoShot.color = new Vector4(1, 1, 1, 1);
        }
        else if (energy >= 1)
        {
            if (energy1B.activeSelf == false)
            {
                energy1B.SetActive(true);
            }
            if (energy2B.activeSelf == true)
            {
                energy2B.SetActive(false);
            }
            if (energy3B.activeSelf == true)
            {
                energy3B.SetActive(false);
            }
            energy1A.sizeDelta = new Vector2(14, 34);
            energy2A.sizeDelta = new Vector2(14, 34 * (energy - 1));
            energy3A.sizeDelta = new Vector2(14, 0);
            // Below 2 the beam icon and label drop to quarter alpha, while the shot stays at full
            // alpha until energy falls under 1.
            iconCryobeam.color = new Vector4(1, 1, 1, 0.25f);
            iconCryoshot.color = new Vector4(1, 1, 1, 1);
            textCryoBeam.color = new Vector4(1, 1, 1, 0.25f);
            textCryoShot.color = new Vector4(1, 1, 1, 1);
        }
        else if (energy >= 0)
        {
            if (energy1B.activeSelf == true)
            {
                energy1B.SetActive(false);
            }
            if (energy2B.activeSelf == true)
            {
                energy2B.SetActive(false);
            }
            if (energy3B.activeSelf == true)
            {
                energy3B.SetActive(false);
            }
            // Energy 0.4 gives a first-segment height of 34 * 0.4 = 13.6.
            energy1A.sizeDelta = new Vector2(14, 34 * energy);
            energy2A.sizeDelta = new Vector2(14, 0);
            energy3A.sizeDelta = new Vector2(14, 0);
            iconCryobeam.color = new Vector4(1, 1, 1, 0.25f);
            iconCryoshot.color = new Vector4(1, 1, 1, 0.25f);
            textCryoBeam.color = new Vector4(1, 1, 1, 0.25f);
            textCryoShot.color = new Vector4(1, 1, 1, 0.25f);
        }
    }

    public static void AddEnergy(float energyDrop)
    {
        // Value before this call, used to find which whole-number threshold was crossed.
        float energyLastFrame = energy; 

        energy += energyDrop;
        energy = Mathf.Clamp(energy, 0, 3);

        //Sound Effect Manager
        if (energyLastFrame < 1 && energy >= 1)
        {
            // Because of the else-if chain, at most one charge sound plays per call; 0.5 plus 2
            // crosses both 1 and 2 but plays once, and a negative drop never crosses upward, so it
            // stays silent.
            staticSFX.PlaySFX(staticSFX.playerEnergyCharge);
        }
        else if (energyLastFrame < 2 && energy >= 2)
        {
            staticSFX.PlaySFX(staticSFX.playerEnergyCharge);
        }
        else if (energyLastFrame < 3 && energy >= 3)
        {
            staticSFX.PlaySFX(staticSFX.playerEnergyCharge);
        }
    }
}
