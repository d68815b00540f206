/*
 * WPF controls for an upload screen that only store DataTemplate slots. Nothing in these classes
 * reads the templates; they are held for a style to use. The abstract base registers four template
 * slots shared by both subclasses. UploaderView adds two more slots, while UploadManagerView adds
 * none. Each subclass's static constructor points WPF at a default style keyed by that subclass's
 * own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Controls
{
	/// <summary>
	/// Abstract, so only the subclasses below can be created; they inherit these four slots.
	/// </summary>
	public abstract class UploadView : Control
	{
		/// <summary>
		/// Each slot is registered with UploadView as owner and a default of null, so an unset
		/// template reads back as null.
		/// </summary>
		public static readonly DependencyProperty ItemsTemplateProperty = DependencyProperty.Register(nameof(ItemsTemplate), typeof(DataTemplate),
			typeof(UploadView), new PropertyMetadata(null));
		public DataTemplate ItemsTemplate
		{
			get => (DataTemplate) GetValue(ItemsTemplateProperty);
			set => SetValue(ItemsTemplateProperty, value);
		}

		public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate),
			typeof(UploadView), new PropertyMetadata(null));
		public DataTemplate ItemTemplate
		{
			get => (DataTemplate) GetValue(ItemTemplateProperty);
			set => SetValue(ItemTemplateProperty, value);
		}

		public static readonly DependencyProperty ThumbnailTemplateProperty = DependencyProperty.Register(nameof(ThumbnailTemplate), typeof(DataTemplate),
			typeof(UploadView), new PropertyMetadata(null));
		public DataTemplate ThumbnailTemplate
		{
			get => (DataTemplate) GetValue(ThumbnailTemplateProperty);
			set => SetValue(ThumbnailTemplateProperty, value);
		}

		public static readonly DependencyProperty EditTemplateProperty = DependencyProperty.Register(nameof(EditTemplate), typeof(DataTemplate),
			typeof(UploadView), new PropertyMetadata(null));
		public DataTemplate EditTemplate
		{
			get => (DataTemplate) GetValue(EditTemplateProperty);
			set => SetValue(EditTemplateProperty, value);
		}
	}

	public class UploaderView : UploadView
	{
		/// <summary>
		/// Registered with UploaderView as owner, so this slot and the next exist only on this
		/// subclass.
		/// </summary>
		public static readonly DependencyProperty PreLoadTemplateProperty = DependencyProperty.Register(nameof(PreLoadTemplate), typeof(DataTemplate),
			typeof(UploaderView), new PropertyMetadata(null));
		public DataTemplate PreLoadTemplate
		{
			get => (DataTemplate) GetValue(PreLoadTemplateProperty);
			set => SetValue(PreLoadTemplateProperty, value);
		}

		public static readonly DependencyProperty PreSelectTemplateProperty = DependencyProperty.Register(nameof(PreSelectTemplate), typeof(DataTemplate),
			typeof(UploaderView), new PropertyMetadata(null));
		public DataTemplate PreSelectTemplate
		{
			get => (DataTemplate) GetValue(PreSelectTemplateProperty);
			set => SetValue(PreSelectTemplateProperty, value);
		}

		/// <summary>
		/// Runs once, before the type is first used. Without this override the control would keep
		/// the inherited style key and would not pick up a style written for UploaderView.
		/// </summary>
		static UploaderView()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(UploaderView), new FrameworkPropertyMetadata(typeof(UploaderView)));
		}
	}

	public class UploadManagerView : UploadView
	{
		/// <summary>
		/// Same style-key override, for a subclass that adds no properties of its own.
		/// </summary>
		static UploadManagerView()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(UploadManagerView), new FrameworkPropertyMetadata(typeof(UploadManagerView)));
		}
	}
}
