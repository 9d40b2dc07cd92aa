/*
 * Keeps a per-product purchase count in sync between the device and iCloud. New purchases are
 * counted in pendingIAP, which is written to IAPData.sav in the persistent data folder so the
 * counts outlast a restart. When iCloud starts, the dictionary stored under the key
 * PurchasesProducts is fetched, the pending counts are added into it, the sum is written back and
 * the pending file is emptied. Callers waiting through GetPurchasesProducts receive that merged
 * dictionary once. The file and the cloud value are both BinaryFormatter dumps of a
 * Dictionary<string, int>, read through a binder that admits only the types that dictionary needs.
 */
namespace WelbeVel.iCloud
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using UnityEngine;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    public class IAPCloudSaving
    {
        public const string saveFileName = "IAPData.sav";

        /// <summary>
        /// saveDataLoaded makes LoadIAP read the file at most once per instance.
        /// </summary>
        protected bool saveDataLoaded;
        protected Action<Dictionary<string, int>> OnPurchasesProducts;
        /// <summary>
        /// Turns true only after a successful iCloud start, so later purchases can request the data
        /// directly.
        /// </summary>
        protected bool initialisation;

        /// <summary>
        /// Counts bought on this device but not yet merged into the cloud value, keyed by product
        /// id.
        /// </summary>
        protected Dictionary<string, int> pendingIAP = new Dictionary<string, int>();

        public IAPCloudSaving()
        {
            init();
        }

        protected void init()
        {
            // Cloud start is only requested when there are counts to upload; GetPurchasesProducts
            // starts it on its own.
            if (pendingIAP.Count != 0)
            {
                iCloudManager.OnCloudInitAction += OnCloudInit;
                ISN_Singleton<iCloudManager>.Instance.init();
            }
        }

        void OnCloudInit(ISN_Result result)
        {
            if (result.IsSucceeded)
            {
                Debug.Log("==================Initialisation Success!======================");
                iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
                // The reply arrives in OnCloudDataReceivedAction, which merges and uploads.
                ISN_Singleton<iCloudManager>.Instance.requestDataForKey("PurchasesProducts");
                initialisation = true;
            }
        }

        void OnCloudDataReceivedAction(iCloudData data)
        {
            // Unsubscribing makes the handler one-shot, so each request triggers exactly one
            // merge.
            iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
            Dictionary<string, int> products = new Dictionary<string, int>();

            // If there is data loaded from the network
            if (!data.IsEmpty)
            {
                // Unreadable or refused bytes give null, so the empty dictionary is kept.
                products = ByteArrayToObject<Dictionary<string, int>>(data.bytesValue) ?? products;
            }

            // All data is loaded, so merge pending data into it
            products = MergePendingIAPs(products);

            // Once merged, the pending counts are also emptied on disk so they are not added a
            // second time.
            pendingIAP.Clear();
            SaveIAP();

            ISN_Singleton<iCloudManager>.Instance.setData("PurchasesProducts", ObjectToByteArray(products));

            if (OnPurchasesProducts != null)
            {
                OnPurchasesProducts(products);
                OnPurchasesProducts = null;
            }

            Debug.Log("==================Data Loaded======================");
        }

        /// <summary>
        /// Returns a new dictionary: keys in both add up, and pending-only keys are appended.
        /// Example: cloud {a:2}, pending {a:1, b:1} gives {a:3, b:1}.
        /// </summary>
        public Dictionary<string, int> MergePendingIAPs(Dictionary<string, int> IAPs)
        {
            Dictionary<string, int> newIAPs = new Dictionary<string, int>(IAPs);

            foreach (KeyValuePair<string, int> IAP in IAPs)
            {
                if (pendingIAP.ContainsKey(IAP.Key))
                {
                    newIAPs[IAP.Key] += pendingIAP[IAP.Key];
                }
            }

            foreach (KeyValuePair<string, int> IAP in pendingIAP)
            {
                if (!newIAPs.ContainsKey(IAP.Key))
                {
                    newIAPs.Add(IAP.Key, IAP.Value);
                }
            }

            return newIAPs;
        }

        public void PurchasesProduct(string id)
        {
            // Loading first means a count saved in an earlier session is incremented rather than
            // replaced.
            LoadIAP();

            if (pendingIAP.ContainsKey(id))
            {
                pendingIAP[id]++;
            }
            else
            {
                pendingIAP.Add(id, 1);
            }

            SaveIAP();

            // If iCloud has already started, a new fetch merges this purchase at once; otherwise
            // init starts it, since pendingIAP is now non-empty.
            if (initialisation)
            {
                // In case first sync failed (cache save global datas failed);
                iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
                ISN_Singleton<iCloudManager>.Instance.requestDataForKey("PurchasesProducts");
            }
            else
            {
                init();
            }
        }

        public void GetPurchasesProducts(Action<Dictionary<string, int>> PurchasesProducts)
        {
            LoadIAP();
            iCloudManager.OnCloudInitAction += OnCloudInit;
            ISN_Singleton<iCloudManager>.Instance.init();
            // The callback runs only after a fetch completes; a failed start leaves it waiting.
            OnPurchasesProducts += PurchasesProducts;
        }

        // Convert an object to a byte array
        public static byte[] ObjectToByteArray(System.Object obj)
        {
            // Null in gives null out.
            if (obj == null)
                return null;

            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, obj);

            return ms.ToArray();
        }

        // Convert a byte array to an Object
        public static T ByteArrayToObject<T>(byte[] arrBytes) where T : class
        {
            return (T)ByteArrayToObject(arrBytes);
        }

        public static object ByteArrayToObject(byte[] arrBytes)
        {
            // Any failure, including null input or a type refused by IAPDataBinder, returns null
            // instead of throwing.
            try
            {
                MemoryStream memStream = new MemoryStream();
                BinaryFormatter binForm = new BinaryFormatter();
                binForm.Binder = new IAPDataBinder();
                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                object obj = binForm.Deserialize(memStream);

                return obj;
            }
            catch { }
            return null;
        }

        protected void LoadIAP()
        {
            if (!saveDataLoaded)
            {
                if (File.Exists(Application.persistentDataPath + "/" + saveFileName))
                {
                    // A missing or unreadable file leaves pendingIAP as it was.
                    try
                    {
                        FileStream file = File.Open(Application.persistentDataPath + "/" + saveFileName, FileMode.Open);
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Binder = new IAPDataBinder();
                        pendingIAP = (Dictionary<string, int>)bf.Deserialize(file) ?? new Dictionary<string, int>();
                        file.Close();
                    }
                    catch { }
                }

                // This is set even after a failed read, so the file is not tried again in this
                // instance.
                saveDataLoaded = true;
            }
        }

        protected void SaveIAP()
        {
            // Overwrites the file with the whole current pendingIAP.
            using (FileStream fs = File.Create(Application.persistentDataPath + "/" + saveFileName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, pendingIAP);
                fs.Close();
            }
        }

        // Only lets the purchase counts be read back, no other types
        private sealed class IAPDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);

                // Only Dictionary<string, int> and the parts it serializes as are accepted: its
                // pair type and pair array, a string comparer from the core library, string and
                // int. Anything else throws, and both readers above catch that.
                if (type == typeof(Dictionary<string, int>) ||
                    type == typeof(KeyValuePair<string, int>) ||
                    type == typeof(KeyValuePair<string, int>[]) ||
                    (typeof(IEqualityComparer<string>).IsAssignableFrom(type) && type.Assembly == typeof(string).Assembly) ||
                    type == typeof(string) ||
                    type == typeof(int))
                {
                    return type;
                }

                throw new SerializationException("Unexpected type in IAP data: " + typeName);
            }
        }
    }
}
