/*
 * Turns bale records from the API into display objects. It also builds placeholder objects for
 * tags whose lookup failed, so they can be shown the same way. Both constructors split the tag id
 * into a known prefix and the rest, using the list RfidTagPrefix holds after userLogin loads it.
 * That list must be loaded before any BaleData with a non-blank tag is built. RfidTagData is a
 * separate plain holder for one tag read.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Storage;
using Newtonsoft.Json.Linq;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Belbeza.Repositories;
namespace Belbeza.Utils
{
    // data of a Bale with LH/BH info
    public class BaleData
    {
        public string tagId { get; set; }
        public string bd_no { get; set; }
        public decimal bd_rgrkg { get; set; }
        public decimal bd_rtare { get; set; }
        public string bh_brandp { get; set; }
        public string bh_descp { get; set; }
        public string bh_stowloc { get; set; }
        public string lh_refno { get; set; }
        public decimal lh_rnetkg { get; set; }
        public decimal lh_rtare { get; set; }
        public string lh_porg { get; set; }
        public string lh_pcode { get; set; }
        public string lh_deldate { get; set; }
        public string baleId { get; set; }
        public string baleIdPrefix { get; set; }
        public string baleIdPrefixName { get; set; }
        public string baleTypeAndId { get; set; }

        // if a valid data from api
        public bool isValid { get; set; }
        public string error { get; set; }

        /// <summary>
        /// Expects one element of the list returned by getBaleDataByTagIdList. A missing or null
        /// numeric field makes the decimal cast throw, while missing text fields become null.
        /// </summary>
        public BaleData(JObject data)
        {
            tagId = (string)data["bd_ebid"];
            bd_no = (string)data["bd_no"];
            bd_rgrkg = (decimal)data["bd_rgrkg"];
            bd_rtare = (decimal)data["bd_rtare"];
            bh_brandp = (string)data["bh_brandp"];
            bh_descp = (string)data["bh_descp"];
            bh_stowloc = (string)data["bh_stowloc"];
            lh_refno = (string)data["lh_refno"];
            lh_rnetkg = (decimal)data["lh_rnetkg"];
            lh_rtare = (decimal)data["lh_rtare"];
            lh_porg = (string)data["lh_porg"];
            lh_pcode = (string)data["lh_pcode"];
            lh_deldate = (string)data["lh_deldate"];
            // init bale id name
            baleId = tagId;
            baleIdPrefix = "";
            baleIdPrefixName = "";
            baleTypeAndId = tagId;
            // A matching prefix splits the id: for code "AB" with name "Type", tag "AB123" gives
            // baleId "123" and baleTypeAndId "Type 123". With no match the whole tag is kept and
            // the prefix fields stay empty.
            RfidTagPrefix prefix = RfidTagPrefix.findPrefixByTagId(tagId);
            if (prefix != null)
            {
                baleIdPrefix = prefix.Code;
                baleIdPrefixName = prefix.Name;
                baleId = baleId.Substring(prefix.Code.Length);
                baleTypeAndId = prefix.Name + " " + baleId;
            }
            isValid = true;
        }

        /// <summary>
        /// Placeholder for a tag that returned no usable data. Text fields read N/A and weights
        /// read 0, so it can sit in the same list as real bales; isValid is false and the reason is
        /// kept in error.
        /// </summary>
        public BaleData(string tagId0, string errorMessage)
        {
            tagId = tagId0;
            isValid = false;
            error = errorMessage;
            // mark up
            bd_no = "N/A";
            bd_rgrkg = 0;
            bd_rtare = 0;
            bh_brandp = "N/A";
            bh_descp = "N/A";
            bh_stowloc = "N/A";
            lh_refno = "N/A";
            lh_rnetkg = 0;
            lh_rtare = 0;
            lh_porg = "N/A";
            lh_pcode = "N/A";
            lh_deldate = "N/A";
            // init bale id name
            baleId = tagId;
            baleIdPrefix = "";
            baleIdPrefixName = "";
            baleTypeAndId = tagId;
            RfidTagPrefix prefix = RfidTagPrefix.findPrefixByTagId(tagId);
            if (prefix != null)
            {
                baleIdPrefix = prefix.Code;
                baleIdPrefixName = prefix.Name;
                baleId = baleId.Substring(prefix.Code.Length);
                baleTypeAndId = prefix.Name + " " + baleId;
            }
        }

        /// <summary>
        /// A null array gives an empty list. Each element must be a JSON object; one bad element
        /// throws, and the whole list is lost.
        /// </summary>
        public static List<BaleData> loadBaleDataFromJsonArray(JArray dataList)
        {
            List<BaleData> list = new List<BaleData>();
            int size = Tools.countArray(dataList);
            for (int i = 0; i < size; i++)
            {
                JObject json = (JObject)dataList[i];
                list.Add(new BaleData(json));
            }
            return list;
        }

        /// <summary>
        /// Linear search that returns the first bale whose tag id matches exactly, case included,
        /// or null when none does.
        /// </summary>
        public static BaleData findBaleDataByTagId(string tagId, List<BaleData> baleList)
        {
            foreach (BaleData bale in baleList)
            {
                if (bale.tagId.Equals(tagId))
                {
                    return bale;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Plain holder for one tag read; the constructor copies each argument into the field of the
    /// same name.
    /// </summary>
    public class RfidTagData
    {
        public int Type;

        public int Response;

        public double Data_rssi;

        public string PC;

        public String EPC;

        public String TID;

        public String ReadData;

        public int EPC_length;

        public int TID_length;

        public int ReadData_length;

        public RfidTagData(int type, int response, double rssi, string pc, String epc, String tid, String readData, int epcLength, int tidLength, int readLength)
        {
            Type = type;
            Response = response;
            Data_rssi = rssi;
            PC = pc;
            EPC = epc;
            TID = tid;
            ReadData = readData;
            EPC_length = epcLength;
            TID_length = tidLength;
            ReadData_length = readLength;
        }
    }

}
