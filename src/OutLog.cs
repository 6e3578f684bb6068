/*
 * Mirrors Unity log messages into OutLog.txt under the persistent data path, deleting any earlier
 * file at start. HandleLog queues each message and starts at most one HandleWrite coroutine at a
 * time; that coroutine waits a frame and then appends everything queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class OutLog : MonoBehaviour
{
    Queue<string> writeTexts;
    string outPath;
    bool isHandling;

	void Start ()
    {
        writeTexts = new Queue<string>();
        outPath = Application.persistentDataPath + "/OutLog.txt";
        if (File.Exists(outPath))
            File.Delete(outPath);
       Application.RegisterLogCallback(HandleLog);
	}

    IEnumerator HandleWrite()
    {
        // Waiting a frame lets messages logged in the same frame share a single file open.
        yield return null;
        if(writeTexts.Count > 0)
        {
            using (StreamWriter sw = new StreamWriter(outPath, true, Encoding.UTF8))
            {
                while (writeTexts.Count > 0)
                    sw.WriteLine(writeTexts.Dequeue());
            }
        }
        isHandling = false;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Only the message is kept; stackTrace and type are dropped.
        writeTexts.Enqueue(logString);
        if (!isHandling)
        {
            StartCoroutine(HandleWrite());

            isHandling = true;
        }
    }
}
