// Stand-in: the handle and argument structures of the FlexNet Publisher interop, as
// Flexnet.WrapperDongle.FlexWrapperDongle passes them to FlexSignatures.
using System;
using Flexnet.WrapperDongle.Enums;

namespace Flexnet.WrapperDongle.Structs
{
    public struct JobHandleStruct { public IntPtr Value; }

    public struct VendorCodeStruct { public IntPtr Value; }

    public struct InitPropertyHandleStruct { public IntPtr Value; }

    public struct InitPropertyTypeStruct { public int Value; }

    public struct InitValueTypeStruct { public InitValueTypeEnum Value; }

    public struct LmCharPtrStruct { public IntPtr Value; }

    public struct LmAValTypeStruct { public IntPtr Value; }
}
