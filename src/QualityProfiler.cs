/*
 * Chooses and applies the game's graphics quality. Awake registers the static instance and
 * restores a saved level. Start matches that level by name to one of Unity's quality settings,
 * then sets shader keywords and the global shader LOD. It also lowers texture resolution on
 * low-memory devices and saves the level back. nextQuality cycles the level, then reapplies and
 * saves it. The enum names must match the project's quality setting names, because the matching
 * compares strings.
 */
using UnityEngine;

public class QualityProfiler : MonoBehaviour
{
    public enum QualityLevel
    {
        /// <summary>
        /// Lower numbers mean better quality, from 0 for Very_High to 3 for Low_Quality.
        /// nextQuality relies on this order when it steps the int.
        /// </summary>
        Medium = 2,
        High = 1,
        Very_High = 0,
        Low_Quality = 3
    }

    #region MaxMipmapSettings
    /// <summary>
    /// Memory thresholds in megabytes, compared with SystemInfo.systemMemorySize, that decide how
    /// many top mip levels to drop. With the defaults, below 256 drops 3, below 512 drops 2, and
    /// below 1024 drops 1.
    /// </summary>
    [System.Serializable]
    public class MaxMipmapSettings
    {
        [SerializeField] private int mipmap0minMemoryRequirement = 1024;
        [SerializeField] private int mipmap1minMemoryRequirement = 512;
        [SerializeField] private int mipmap2minMemoryRequirement = 256;

        public int MinMemoryForMaxMipmap0
        {
            get { return mipmap0minMemoryRequirement; }
        }

        public int MinMemoryForMaxMipmap1
        {
            get { return mipmap1minMemoryRequirement; }
        }

        public int MinMemoryForMaxMipmap2
        {
            get { return mipmap2minMemoryRequirement; }
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// The private setter is used only when a saved level is restored.
    /// </summary>
    public QualityLevel CurrentQuality { get { return qualityLevel; } private set { qualityLevel = value; } }
    #endregion

    #region Fields
    /// <summary>
    /// Set in Awake, so other classes can read it only after this object has woken.
    /// </summary>
    private static QualityProfiler _instance;
    public static QualityProfiler Instance { get { return _instance; } }

    [SerializeField]
    private QualityLevel qualityLevel = QualityLevel.Medium;

    /// <summary>
    /// The texture limit of the chosen Unity quality level. It is read after each switch and acts
    /// as a floor for the memory-based mip level.
    /// </summary>
    private int projectSettingsTextureQuality = 0;

    [SerializeField]
    private MaxMipmapSettings androidMipmapSettings = new MaxMipmapSettings();
    [SerializeField]
    private MaxMipmapSettings iosMipmapSettings = new MaxMipmapSettings();
    [SerializeField]
    private MaxMipmapSettings defaultMipmapSettings = new MaxMipmapSettings();

    private readonly string SHADER_VERY_HIGH_KEY = "QUALITY_VERY_HIGH";
    private readonly string SHADER_HIGH_KEY = "QUALITY_HIGH";
    private readonly string SHADER_MEDIUM_KEY = "QUALITY_MEDIUM";

    private readonly string QUALITY_LEVEL_KEY = "QUALITY_LEVEL_SAVED_DATA";

    /// <summary>
    /// Values for Shader.globalMaximumLOD; shaders or subshaders above this LOD are not used.
    /// </summary>
    private readonly int VeryHighShaderLOD = 4000;
    private readonly int HighShaderLOD = 2000;
    private readonly int MediumShaderLOD = 1500;
    #endregion

    public void nextQuality()
    {
        bool isForComputer = !Application.isMobilePlatform;
        if (isForComputer)
        {
            int currentLevel = ((int)qualityLevel);
            currentLevel++;
            // Desktop trace: Very_High 0 goes to High 1, then Medium 2. The next step gives 3,
            // which is above 2 and wraps back to 0. From Low_Quality, 4 also wraps to 0.
            if (currentLevel > ((int)QualityLevel.Medium))
            {
                currentLevel = ((int)QualityLevel.Very_High);
            }

            qualityLevel = ((QualityLevel)currentLevel);
        }
        else
        {
            // On mobile it toggles between Medium and High; any other level goes to Medium.
            if (qualityLevel == QualityLevel.Medium)
            {
                qualityLevel = QualityLevel.High;
            }
            else
            {
                qualityLevel = QualityLevel.Medium;
            }
        }

        // Falls back to index 0 when no quality setting has the enum's name.
        int newLevel = ParseQualityLevel(qualityLevel, 0);
        ApplyShaderChange();
        // The true argument also applies the expensive changes of the new Unity quality level.
        QualitySettings.SetQualityLevel(newLevel, true);
        projectSettingsTextureQuality = QualitySettings.masterTextureLimit;

        Debug.Log(string.Format("Quality settings changed to {0}: {1}.", QualitySettings.GetQualityLevel(), QualitySettings.names[QualitySettings.GetQualityLevel()]));

        SaveToPrefs();
    }

    private void Awake()
    {
        Debug.Log(string.Format("Current quality settings is {0}: {1}.", QualitySettings.GetQualityLevel(), QualitySettings.names[QualitySettings.GetQualityLevel()]));
        _instance = this;
        LoadFromPrefs();
    }

    private void Start()
    {
        int newLevel = ParseQualityLevel(qualityLevel, 0);
        QualitySettings.SetQualityLevel(newLevel, true);
        ApplyShaderChange();
        projectSettingsTextureQuality = QualitySettings.masterTextureLimit;

        Debug.Log(string.Format("Quality settings changed to {0}: {1}.", QualitySettings.GetQualityLevel(), QualitySettings.names[QualitySettings.GetQualityLevel()]));

        applyMaxMipmapSettings();

        SaveToPrefs();
    }

    private void applyAndroidQuality()
    {
        if (SystemInfo.processorCount >= 2)
        {
            qualityLevel = QualityLevel.High;
        }
        else
        {
            qualityLevel = QualityLevel.Medium;
        }
    }

    private void applyPCQuality()
    {
        qualityLevel = QualityLevel.Very_High;
    }

    private void applyMaxMipmapSettings()
    {
        MaxMipmapSettings currentSettings = defaultMipmapSettings;
                currentSettings = androidMipmapSettings;
        int calculatedMipmapLevel = 0;

        // Trace: 768 MB with thresholds 256, 512 and 1024 is not below 256 or 512 but is below
        // 1024. That gives level 1, which halves texture resolution.
        if (SystemInfo.systemMemorySize < currentSettings.MinMemoryForMaxMipmap2)
        {
            calculatedMipmapLevel = 3;
        }
        else if (SystemInfo.systemMemorySize < currentSettings.MinMemoryForMaxMipmap1)
        {
            calculatedMipmapLevel = 2;
        }
        else if (SystemInfo.systemMemorySize < currentSettings.MinMemoryForMaxMipmap0)
        {
            calculatedMipmapLevel = 1;
        }

        // Never goes below the project's own limit. For example, a project limit of 2 and a memory
        // result of 1 gives 2.
        calculatedMipmapLevel = Mathf.Max(projectSettingsTextureQuality, calculatedMipmapLevel);

        if (QualitySettings.masterTextureLimit != calculatedMipmapLevel)
        {
            QualitySettings.masterTextureLimit = calculatedMipmapLevel;
        }
    }

    private void ApplyShaderChange()
    {
        // Low_Quality falls to the default case, which leaves the keywords and shader LOD as they
        // were.
        switch (qualityLevel)
        {
            case QualityLevel.Very_High:
                Shader.EnableKeyword(SHADER_VERY_HIGH_KEY);
                Shader.DisableKeyword(SHADER_HIGH_KEY);
                Shader.DisableKeyword(SHADER_MEDIUM_KEY);

                Shader.globalMaximumLOD = VeryHighShaderLOD;
                break;
            case QualityLevel.High:
                Shader.EnableKeyword(SHADER_VERY_HIGH_KEY);
                Shader.DisableKeyword(SHADER_HIGH_KEY);
                Shader.DisableKeyword(SHADER_MEDIUM_KEY);

                Shader.globalMaximumLOD = HighShaderLOD;
                break;
            case QualityLevel.Medium:
                Shader.EnableKeyword(SHADER_MEDIUM_KEY);
                Shader.DisableKeyword(SHADER_VERY_HIGH_KEY);
                Shader.DisableKeyword(SHADER_HIGH_KEY);

                Shader.globalMaximumLOD = MediumShaderLOD;
                break;
            default:
                break;
        }
    }

    private int NumberOfAvaibleQualitySetting()
    {
        return QualitySettings.names.Length;
    }

    /// <summary>
    /// Returns the index of the first quality name equal to the enum's text. For example, High
    /// matches only a setting named exactly "High". Otherwise it returns returnValueOnError.
    /// </summary>
    private int ParseQualityLevel(QualityLevel qualityLevel, int returnValueOnError = 0)
    {
        string[] qualities = QualitySettings.names;
        string targetQuality = qualityLevel.ToString();

        int result = returnValueOnError;

        for(int i=0; i < qualities.Length; i++)
        {
            if (qualities[i].Equals(targetQuality))
            {
                result = i;
                break;
            }
        }

        return result;
    }

    private void SaveToPrefs()
    {
        StoredData.SaveIntValue(QUALITY_LEVEL_KEY, (int)CurrentQuality);
    }

    private void LoadFromPrefs()
    {
        if (StoredData.HasKey(QUALITY_LEVEL_KEY))
        {
            // Applied only when the key exists; otherwise the serialized default stays.
            CurrentQuality = ((QualityLevel)StoredData.LoadIntValue(QUALITY_LEVEL_KEY));
        }
    }
}
