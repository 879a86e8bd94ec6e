// Stand-in for the FlexNet Publisher licensing library (lmgr) entry points that
// Flexnet.WrapperDongle.FlexWrapperDongle calls. The library cannot be had here, so no job,
// host id, dongle id or checkout is ever granted: every call answers with a failure code.
using System;
using Flexnet.WrapperDongle.Enums;
using Flexnet.WrapperDongle.Structs;

namespace Flexnet.WrapperDongle.Signatures
{
    public static class FlexSignatures
    {
        public static int lc_flexinit_property_handle_create(ref InitPropertyHandleStruct handle) => (int)InitResultEnum.Failed;

        public static int lc_flexinit_property_handle_set(InitPropertyHandleStruct[] handles, InitPropertyTypeStruct type, InitValueTypeStruct value) => (int)InitResultEnum.Failed;

        public static int lc_flexinit(InitPropertyHandleStruct[] handles) => (int)InitResultEnum.Failed;

        public static int lc_flexinit_cleanup(ref InitPropertyHandleStruct[] handles) => (int)ResultEnum.Success;

        public static int lc_flexinit_property_handle_free(ref InitPropertyHandleStruct[] handles) => (int)ResultEnum.Success;

        public static int lc_new_job(JobHandleStruct oldJob, object jobFunction, ref VendorCodeStruct vendorCode, ref JobHandleStruct newJob) => (int)ResultEnum.Failed;

        public static int lc_init(JobHandleStruct oldJob, LmCharPtrStruct vendorName, ref VendorCodeStruct vendorCode, ref JobHandleStruct newJob) => (int)ResultEnum.Failed;

        public static int lc_set_attr(JobHandleStruct job, AttributeEnum attribute, LmAValTypeStruct value) => (int)ResultEnum.Failed;

        public static void lc_free_job(JobHandleStruct job) { }

        /// <summary>No job exists, so there is no error text either.</summary>
        public static IntPtr lc_errstring(JobHandleStruct job) => IntPtr.Zero;

        public static int lc_checkout(JobHandleStruct job, LmCharPtrStruct feature, LmCharPtrStruct version, int licenseCount, int flag, ref VendorCodeStruct vendorCode, int dup) => (int)ResultEnum.Failed;

        public static int lc_checkin(JobHandleStruct job, LmCharPtrStruct feature, int keepConnection) => (int)ResultEnum.Failed;

        public static int lc_hostid(JobHandleStruct job, AttributeEnum type, IntPtr buffer) => (int)ResultEnum.Failed;

        public static IntPtr FNP_GetVersion() => IntPtr.Zero;
    }
}
