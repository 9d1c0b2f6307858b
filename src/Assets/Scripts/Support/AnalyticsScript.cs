/*
 * Keeps a first-start flag and an agreement flag in a binary file under persistentDataPath. Awake
 * loads the file when it exists; otherwise it keeps the defaults, first start and not agreed. It
 * then puts the GoogleAnalyticsV3 on the same object in dry run unless the user agreed. saveData
 * overwrites the file with the static agreementData.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class AnalyticsScript : MonoBehaviour {

    [Serializable()]
    public class AgreementData
    {
        bool firstStart = true;
        bool agreed = false;

        public bool getFirstStart(){
            return firstStart;
        }
        public void setFirstStart(bool firstStart){
            this.firstStart = firstStart;
        }
        public void setAgreed(bool agreed){
            this.agreed = agreed;
        }
        public bool getAgreed(){
            return agreed;
        }
    }

    public static AgreementData agreementData;
    [HideInInspector] public GoogleAnalyticsV3 analyticsV3;

    static string getFileName(){
        return Application.persistentDataPath + Path.DirectorySeparatorChar + "analytics";
    }

    void Awake () {
        // Replaced on every Awake, so a second AnalyticsScript reloads the static state from disk.
        agreementData = new AgreementData ();
        if (File.Exists (getFileName ())) {
            FileStream file = File.Open (getFileName (), FileMode.Open);
            BinaryFormatter bf = new BinaryFormatter ();
            agreementData = (AgreementData)bf.Deserialize (file);
            file.Close ();
        }
        analyticsV3 = GetComponent<GoogleAnalyticsV3> ();
        analyticsV3.dryRun = !agreementData.getAgreed ();
    }

    public static void saveData () {
        FileStream file = File.Create (getFileName ());
        BinaryFormatter bf = new BinaryFormatter ();
        bf.Serialize (file, agreementData);
        file.Close ();
    }
}
