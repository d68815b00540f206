using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    //
    // 摘要:
    //     关于演示文稿的消息事件。
    //
    // 参数:
    //   Pres:
    //     当前演示文稿对象。
    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowEndEventHandler")]
    public delegate void EApplication_SlideShowEndEventHandler([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres);

}
