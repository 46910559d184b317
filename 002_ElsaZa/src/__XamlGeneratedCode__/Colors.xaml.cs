/*
 * Fills a resource dictionary with named colors. When a resource loader or XAML file provider can
 * supply the XAML, it reloads the markup at runtime. Otherwise it builds each Color from fixed
 * RGBA components and adds it under its key.
 */
using System;
using System.Reflection;
[assembly: global::Xamarin.Forms.Xaml.XamlResourceId("ElsaZa.Resources.Colors.xaml", "Resources/Colors.xaml", typeof(global::__XamlGeneratedCode__.__Type674ed02d438e4123bec8c1a6576b4f8f))]

namespace __XamlGeneratedCode__ {
	[global::Xamarin.Forms.Xaml.XamlFilePath("Resources/Colors.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	public class __Type674ed02d438e4123bec8c1a6576b4f8f: global::Xamarin.Forms.ResourceDictionary {
		
		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		public __Type674ed02d438e4123bec8c1a6576b4f8f() 
		{
			InitializeComponent ();
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		void InitializeComponent() {
			if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled && 
				global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery
				{
					AssemblyName = typeof(__Type674ed02d438e4123bec8c1a6576b4f8f).GetTypeInfo ().Assembly.GetName(),
					ResourcePath = "Resources/Colors.xaml",
					Instance = this
				})) {
				__InitComponentRuntime ();
				return;
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider (GetType ()) != null) {
				__InitComponentRuntime ();
				return;
			}
					var Gray1 = new global::Xamarin.Forms.Color(0.16470588743686676, 0.16470588743686676, 0.16470588743686676, 1d);
		var Gray2 = new global::Xamarin.Forms.Color(0.43921568989753723, 0.43921568989753723, 0.43921568989753723, 1d);
		var Gray3 = new global::Xamarin.Forms.Color(0.800000011920929, 0.800000011920929, 0.800000011920929, 1d);
		var Gray4 = new global::Xamarin.Forms.Color(0.8745098114013672, 0.8745098114013672, 0.8745098114013672, 1d);
		var Gray5 = new global::Xamarin.Forms.Color(0.95686274766922, 0.9686274528503418, 0.9843137264251709, 1d);
		var ClassicCoke = new global::Xamarin.Forms.Color(0.9450980424880981, 0.0470588244497776, 0.10196078568696976, 1d);
		var RegularCoke = new global::Xamarin.Forms.Color(0.14901961386203766, 0.01568627543747425, 0.0235294122248888, 1d);
		var Red = new global::Xamarin.Forms.Color(0.9450980424880981, 0.0470588244497776, 0.10196078568696976, 1d);
		var Gold = new global::Xamarin.Forms.Color(0.6000000238418579, 0.46666666865348816, 0.2980392277240753, 1d);
		var Silver = new global::Xamarin.Forms.Color(0.43529412150382996, 0.43529412150382996, 0.43529412150382996, 1d);
		var Green = new global::Xamarin.Forms.Color(0.5098039507865906, 0.772549033164978, 0.2705882489681244, 1d);
		var VainillaCoke = new global::Xamarin.Forms.Color(0.9921568632125854, 0.686274528503418, 0.21176470816135406, 1d);
		var RedAlert = new global::Xamarin.Forms.Color(0.7254902124404907, 0.0784313753247261, 0.0784313753247261, 1d);
		var BackgroundModal = new global::Xamarin.Forms.Color(0.14901961386203766, 0.01568627543747425, 0.0235294122248888, 0.4588235318660736);
		var BlueGoal = new global::Xamarin.Forms.Color(0.125490203499794, 0.3607843220233917, 0.7529411911964417, 1d);
		var GreenGoal = new global::Xamarin.Forms.Color(0.21960784494876862, 0.5607843399047852, 0.20392157137393951, 1d);
		var CokeBackground = new global::Xamarin.Forms.Color(1d, 0.8549019694328308, 0.8666666746139526, 1d);
		var WarningOrange = new global::Xamarin.Forms.Color(0.9843137264251709, 0.6235294342041016, 0.16862745583057404, 1d);
		var Deg1 = new global::Xamarin.Forms.Color(0.886274516582489, 0.03921568766236305, 0.09019608050584793, 1d);
		var Deg2 = new global::Xamarin.Forms.Color(0.9372549057006836, 0.10196078568696976, 0.2862745225429535, 1d);
		var Deg3 = new global::Xamarin.Forms.Color(0.8980392217636108, 0.14901961386203766, 0.4901960790157318, 1d);
		var Deg4 = new global::Xamarin.Forms.Color(0.5490196347236633, 0.10196078568696976, 0.3607843220233917, 1d);
		var Deg5 = new global::Xamarin.Forms.Color(0.6235294342041016, 0.0941176488995552, 0.3764705955982208, 1d);
		__Type674ed02d438e4123bec8c1a6576b4f8f css_global;
		global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(css_global = this, new global::System.Uri("Resources/Colors.xaml" + ";assembly=" + "ElsaZa", global::System.UriKind.RelativeOrAbsolute), 3, 2);
		var nameScope = new global::Xamarin.Forms.Internals.NameScope();
		css_global.Add("Gray1", Gray1);
		css_global.Add("Gray2", Gray2);
		css_global.Add("Gray3", Gray3);
		css_global.Add("Gray4", Gray4);
		css_global.Add("Gray5", Gray5);
		css_global.Add("ClassicCoke", ClassicCoke);
		css_global.Add("RegularCoke", RegularCoke);
		css_global.Add("Red", Red);
		css_global.Add("Gold", Gold);
		css_global.Add("Silver", Silver);
		css_global.Add("Green", Green);
		css_global.Add("VainillaCoke", VainillaCoke);
		css_global.Add("RedAlert", RedAlert);
		css_global.Add("BackgroundModal", BackgroundModal);
		css_global.Add("BlueGoal", BlueGoal);
		css_global.Add("GreenGoal", GreenGoal);
		css_global.Add("CokeBackground", CokeBackground);
		css_global.Add("WarningOrange", WarningOrange);
		css_global.Add("Deg1", Deg1);
		css_global.Add("Deg2", Deg2);
		css_global.Add("Deg3", Deg3);
		css_global.Add("Deg4", Deg4);
		css_global.Add("Deg5", Deg5);
		}
		
		private void __InitComponentRuntime() 
		{
			// Parses the XAML at runtime into this dictionary, replacing the compiled construction
			// path.
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(__Type674ed02d438e4123bec8c1a6576b4f8f));
		}
	}
}
