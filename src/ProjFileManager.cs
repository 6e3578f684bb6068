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

    public string pdPath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    public string GetFileRecord(string resName)
    {
        return "0";
    }
}
