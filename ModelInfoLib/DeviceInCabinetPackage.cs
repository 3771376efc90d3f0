/*
 * Keeps an ordered list of DeviceInCabinet records and edits it by the Index key. It adds records
 * as copies with a fresh Index, removes all matches, replaces matches in place and moves one entry
 * before another. The whole package is written to and read back from an XML file with
 * XmlSerializer, which works on the public list field and the parameterless constructor.
 * getDeviceInCabinetPackage hands out the live list, so edits made through it change the package
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Threading;

namespace ModelInfoLib
{
    /// <summary>
    /// XmlSerializer does not need this attribute; it uses the public field and the parameterless
    /// constructor.
    /// </summary>
    [Serializable]
    public class DeviceInCabinetPackage
    {
        /// <summary>
        /// Public so XmlSerializer writes and reads it; its order is the order MoveToNewPos
        /// rearranges.
        /// </summary>
        public List<DeviceInCabinet> listDeviceInCabinet;

        public DeviceInCabinetPackage()
        {
            listDeviceInCabinet = new List<DeviceInCabinet>();
        }

        public void AddDevice(DeviceInCabinet device)
        {
            // Pauses 100 ms so the Index the copy gets from the clock differs from the one stamped
            // by the previous call. The field-by-field overload below has no pause.
            Thread.Sleep(100);
            // The stored entry is a new object with a new Index, not the caller's device, so
            // device.Index will not find it. AddOnCardDev is still the same list object as the
            // source's.
            DeviceInCabinet new_device = new DeviceInCabinet(device.DeviceType,
                device.ModelName, device.AliasName, device.ServerType, device.Size, device.NodeNum,
                device.SystemPower, device.Weight, device.PowerCord, device.SoundPressure, device.ProductInfoLink,
                device.CPUNum, device.CPUDesp, device.DIMMNum, device.DIMMDesp, device.HDDNum, device.HDDDesp,
                device.AddOnCardDevNum, device.AddOnCardDev,
                device.RemarkMessage);
            listDeviceInCabinet.Add(new_device);
        }

        public void AddDevice(string _DeviceType, string _ModelName, string _AliasName, string _ServerType, int _Size, int _NodeNum,
                double _SystemPower, double _Weight, int _PowerCord, string _SoundPressure, string _ProductInfoLink,
                int _CPUNum, string _CPUDesp, int _DIMMNum, string _DIMMDesp, int _HDDNum, string _HDDDesp, 
                int _AddOnCardDevNum, List<DeviceWattInfo> _AddOnCardDev,
                string _RemarkMessage)
        {
            // Gets its Index from the clock like any other constructor call; two quick calls can
            // end up with equal keys.
            DeviceInCabinet new_info = new DeviceInCabinet(_DeviceType, _ModelName, _AliasName, _ServerType, _Size, _NodeNum,
                _SystemPower, _Weight, _PowerCord, _SoundPressure, _ProductInfoLink,
                _CPUNum, _CPUDesp, _DIMMNum, _DIMMDesp, _HDDNum, _HDDDesp,
                _AddOnCardDevNum, _AddOnCardDev,
                _RemarkMessage);
            listDeviceInCabinet.Add(new_info);
        }

        /// <summary>
        /// Removes every device with that Index, including duplicates that sit side by side.
        /// </summary>
        public void RemoveInfo(Int64 index)
        {
            for (int i = 0; i < listDeviceInCabinet.Count; i++)
            {
                if (listDeviceInCabinet[i].Index == index)
                {
                    listDeviceInCabinet.RemoveAt(i);
                    // Steps back so the element that slid into slot i is checked next. Example:
                    // Indexes [5,5,7], remove 5: i=0 removes, i becomes -1, then 0, the second 5
                    // is removed, and [7] is left.
                    i--;
                }
            }
        }

        /// <summary>
        /// Replaces every match in place with the given object, keeping its position. That slot is
        /// then keyed by device.Index, not index, and if several entries matched they all hold the
        /// same reference.
        /// </summary>
        public void UpdateInfo(Int64 index, DeviceInCabinet device)
        {
            for (int i = 0; i < listDeviceInCabinet.Count; i++)
            {
                if (listDeviceInCabinet[i].Index == index)
                {
                    listDeviceInCabinet.RemoveAt(i);
                    listDeviceInCabinet.Insert(i, device);
                }
            }
        }

        /// <summary>
        /// Each match is rebuilt through the constructor, so it gets a fresh Index from the clock
        /// rather than _Index; callers must read the new Index after updating.
        /// </summary>
        public void UpdateInfo(Int64 _Index, string _DeviceType, string _ModelName, string _AliasName, string _ServerType, int _Size, int _NodeNum,
                double _SystemPower, double _Weight, int _PowerCord, string _SoundPressure, string _ProductInfoLink,
                int _CPUNum, string _CPUDesp, int _DIMMNum, string _DIMMDesp, int _HDDNum, string _HDDDesp,
                int _AddOnCardDevNum, List<DeviceWattInfo> _AddOnCardDev,
                string _RemarkMessage)
        {
            for (int i = 0; i < listDeviceInCabinet.Count; i++)
            {
                if (listDeviceInCabinet[i].Index == _Index)
                {
                    listDeviceInCabinet.RemoveAt(i);
                    DeviceInCabinet new_info = new DeviceInCabinet(_DeviceType, _ModelName, _AliasName, _ServerType, _Size, _NodeNum,
                            _SystemPower, _Weight, _PowerCord, _SoundPressure, _ProductInfoLink,
                            _CPUNum, _CPUDesp, _DIMMNum, _DIMMDesp, _HDDNum, _HDDDesp,
                            _AddOnCardDevNum, _AddOnCardDev,
                            _RemarkMessage);
                    // The next check starts at i+1, and the new entry carries a different Index,
                    // so it is not matched again.
                    listDeviceInCabinet.Insert(i, new_info);
                }
            }
        }

        /// <summary>
        /// Takes devDrag out and reinserts it before devDrop, so dragging down ends one place above
        /// the target. If devDrop is not found, or is devDrag itself, devDrag goes back to where it
        /// was.
        /// </summary>
        public void MoveToNewPos(DeviceInCabinet devDrag, DeviceInCabinet devDrop)
        {
            int iDragPos = -1;
            for (int i = 0; i < listDeviceInCabinet.Count; i++)
            {
                if (listDeviceInCabinet[i].Index == devDrag.Index)
                {
                    iDragPos = i;
                    listDeviceInCabinet.RemoveAt(i);
                    break;
                }
            }

            // Positions are searched in the list after devDrag was taken out. Example: [A,B,C,D],
            // drag A onto C gives [B,A,C,D], and drag D onto B gives [A,D,B,C].
            for (int j = 0; j < listDeviceInCabinet.Count; j++)
            {
                if (listDeviceInCabinet[j].Index == devDrop.Index)
                {
                    // Inserts the devDrag argument, not the instance that was removed. If devDrag
                    // was never in the list but devDrop is, the list grows by one.
                    listDeviceInCabinet.Insert(j, devDrag);
                    return;
                }
            }
            // With neither devDrag nor devDrop found, the list is left unchanged.
            if (iDragPos >= 0)
            {
                listDeviceInCabinet.Insert(iDragPos, devDrag);
            }
        }

        /// <summary>
        /// StreamWriter creates or overwrites the file at path; any exception is printed to the
        /// console and turns into false.
        /// </summary>
        public bool SaveToXml(string path)
        {
            try
            {
                XmlSerializer XmlSer = new XmlSerializer(typeof(DeviceInCabinetPackage));
                using (TextWriter WriteFileStream = new StreamWriter(path))
                {
                    XmlSer.Serialize(WriteFileStream, this);
                }
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("<SaveToXml> " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns null on any failure after printing the message.
        /// </summary>
        public static DeviceInCabinetPackage LoadFromFile(string path)
        {
            try
            {
                XmlSerializer reverseFormatter = new XmlSerializer(typeof(DeviceInCabinetPackage));
                DeviceInCabinetPackage info;

                // OpenOrCreate makes an empty file when path is missing; deserializing that empty
                // file throws, so the call returns null and leaves the empty file behind.
                using (Stream fStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    info = (DeviceInCabinetPackage)reverseFormatter.Deserialize(fStream);
                }

                return info;
            }
            catch (Exception e)
            {
                Console.WriteLine("<LoadFromFile> " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<DeviceInCabinet> getDeviceInCabinetPackage()
        {
            return listDeviceInCabinet;
        }
    }
}
