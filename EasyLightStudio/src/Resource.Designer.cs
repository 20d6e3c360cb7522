namespace EasyLightStudio
{
	/// <summary>
	/// Typed access to the resources in Resource.resx (the art is blank placeholders).
	/// </summary>
	internal class Resource
	{
		private static System.Resources.ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager("EasyLightStudio.Resource", typeof(Resource).Assembly);
				}
				return resourceMan;
			}
		}

		internal static string application_name
		{
			get { return ResourceManager.GetString("application_name", resourceCulture); }
		}

		internal static System.Drawing.Icon logo
		{
			get { return (System.Drawing.Icon)ResourceManager.GetObject("logo", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_photo_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_photo_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_flash_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_flash_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_fade_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_fade_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_video_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_video_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_text_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_text_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_pixel_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_pixel_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_colorchange_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_colorchange_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_rainbow_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_rainbow_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_merge_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_merge_icon", resourceCulture); }
		}

		internal static System.Drawing.Bitmap effect_fixed_icon
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("effect_fixed_icon", resourceCulture); }
		}
	}
}
