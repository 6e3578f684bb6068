using UnityEngine;

/// <summary>
/// The project's fixed data and where its asset bundles are.
/// </summary>
public class ProjFileManager : MonoSingleton<ProjFileManager>
{
    public FixedDataMar fixedDataMar;

    void Awake()
    {
        fixedDataMar = Resources.Load<FixedDataMar>("FixedData");
    }

    /// <summary>
    /// The folder that downloaded (uncompressed) bundles are kept in.
    /// </summary>
    public string pdPath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    /// <summary>
    /// The version part of a downloaded bundle's file name; no bundle is downloaded here, so all are version 0.
    /// </summary>
    public string GetFileRecord(string resName)
    {
        return "0";
    }
}
