/*
 * The shapes of the bale data that the REST server returns. EBaleDataResponse holds the list of
 * rows, and each row is an EBaleData whose properties keep the row's lowercase keys. The four
 * numeric fields are decimals, and the rest, lh_deldate included, are strings.
 */
namespace Belbeza.Models
{
    // a bale row of the REST server, with the fields that BaleData reads
    public class EBaleData
    {
        public string bd_ebid { get; set; }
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
    }

    public class EBaleDataResponse
    {
        public List<EBaleData> list { get; set; }
    }
}
