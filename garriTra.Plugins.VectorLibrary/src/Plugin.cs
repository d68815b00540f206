/*
 * Exports a vector-content library plugin for discovery through MEF as an IPlugin. The constructor
 * fixes the ribbon control id and the content type, which the base class reads through the
 * overridden properties. Initialize runs the base setup and then loads a default ribbon bitmap
 * from the host. The ribbon callbacks report visibility and image from base-class state, and
 * clicking the button resets the image before the host opens the library window with its view.
 * Disable closes that same window type.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Plugins.VectorLibrary.Properties;
using garriTra.Plugins.VectorLibrary.Views;
using garriTra.Plugins.VectorLibrary.Windows;

namespace garriTra.Plugins.VectorLibrary
{
    /// <summary> 此类提供插件定义的相关信息. </summary>
    [Export(typeof(IPlugin))]
    public class Plugin : LibraryPlugin
    {
		/// <summary>
		/// Read once in the constructor, so every read of RibbonButtonLibraryControlId returns the
		/// same value.
		/// </summary>
		private readonly string ribbonButtonLibraryControlId;
		private readonly ContentType contentType;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Plugin()
		{
			// The control id and content type are set here so the overridden getters return fixed
			// values.
			ribbonButtonLibraryControlId = StringDecoder.StringLookup.HjD6REWOa(150);
			contentType = ContentType.Vector;
		}

		protected override string RibbonButtonLibraryControlId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return ribbonButtonLibraryControlId; }
		}

		protected override ContentType ContentType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return contentType; }
		}

		/// <summary> 获取当前插件的GUID. </summary>
		public override string Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return StringDecoder.StringLookup.HjD6REWOa(0); }
		}

		/// <summary> 获取当前插件的名称. </summary>
		public override string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Resources.RibbonButtonVectorLibrary_Label; }
		}

		/// <summary> 获取当前插件的版本. </summary>
		public override string Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return StringDecoder.StringLookup.HjD6REWOa(70); }
		}

		/// <summary> 当实现此接口时，完成任何需要的初始化，将在第一次访问插件之前被iSlide调用. </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Initialize()
		{
			base.Initialize();

			// The "as" cast gives null if the resource is missing or is not a Bitmap.
			DefaultRibbonButtonLibraryBitmap = Host.GetResourceByKey(StringDecoder.StringLookup.HjD6REWOa(84)) as Bitmap;
		}

		/// <summary> 当实现此接口时，如果正确响应iSlide，完成任何需要的关闭. </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Disable()
		{
			base.Disable();

			// Uses the same VectorLibraryWindow type that OnAction opens, so the window opened
			// from the ribbon is the one closed.
			Host.CloseWindow(this, new WindowEventArgs(typeof(VectorLibraryWindow), null, true));
		}

		/// <summary>
		/// The control argument is ignored, and visibility comes only from the base property.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool RibbonButtonVectorLibrary_GetVisible(IRibbonControl control)
		{
			return RibbonButtonLibraryVisible;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Bitmap RibbonButtonVectorLibrary_GetImage(IRibbonControl control)
		{
			return RibbonButtonLibraryBitmap;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RibbonButtonVectorLibrary_OnAction(IRibbonControl control)
		{
			// The image is reset before the host shows the window that holds VectorLibraryView.
			UpdateRibbonButtonLibraryImage(DefaultRibbonButtonLibraryBitmap);

			Host.ShowWindow(this, new WindowEventArgs(typeof(VectorLibraryWindow), typeof(VectorLibraryView), false));
		}
    }

    /// <summary> 此类提供插件定义的相关信息. </summary>
    public class PluginInfos
    {
        /// <summary> 获取当前插件的名称. </summary>
        public const string PluginName = "garriTra.Plugins.VectorLibrary";

        /// <summary> 获取当前插件的发布者. </summary>
        public const string PluginPublisher = "lorneRix";

        /// <summary> 获取当前插件的版本. </summary>
        public const string PluginVersion = "1.0.0";

        /// <summary> 获取当前插件的描述. </summary>
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";

        /// <summary> 获取当前插件的版权. </summary>
        public const string PluginCopyright = "Copyright © 2016-2018 Northwind Studio";

        /// <summary> 获取当前插件的GUID. </summary>
        public const string PluginIndentifier = "87ea01b6-4016-46c1-99e4-8b49e8334270";
    }
}
