#pragma warning disable 1591

namespace SELRIREN.Android {
	
	
	/// <summary>
	///  Class containing all of the references from xml resources.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("monodroid", "7.0.0.0")]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	public partial class Resource {

		public static void UpdateIdValues() {
			global::Com.ViewPagerIndicator.Resource.Id.vpiCirclePageIndicatorStyle = global::SELRIREN.Android.Resource.Id.vpiCirclePageIndicatorStyle;
			global::Com.ViewPagerIndicator.Resource.Id.vpiIconPageIndicatorStyle = global::SELRIREN.Android.Resource.Id.vpiIconPageIndicatorStyle;
			global::Com.ViewPagerIndicator.Resource.Id.vpiLinePageIndicatorStyle = global::SELRIREN.Android.Resource.Id.vpiLinePageIndicatorStyle;
			global::Com.ViewPagerIndicator.Resource.Id.vpiTabPageIndicatorStyle = global::SELRIREN.Android.Resource.Id.vpiTabPageIndicatorStyle;
			global::Com.ViewPagerIndicator.Resource.Id.vpiTitlePageIndicatorStyle = global::SELRIREN.Android.Resource.Id.vpiTitlePageIndicatorStyle;
			global::Com.ViewPagerIndicator.Resource.Id.vpiUnderlinePageIndicatorStyle = global::SELRIREN.Android.Resource.Id.vpiUnderlinePageIndicatorStyle;
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f060000
			public const int primary = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int primary_dark = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int primary_light = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int secondary = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int secondary_dark = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int textPrimary = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int textSecondary = 2131099654;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int add = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int down = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int icon = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int logo = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int up = 2130837508;
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f090000
			public const int btnAlarmDelete = 2131230720;
			
			// aapt resource value: 0x7f090001
			public const int btnAlarmDown = 2131230721;
			
			// aapt resource value: 0x7f090002
			public const int btnAlarmOff = 2131230722;
			
			// aapt resource value: 0x7f090003
			public const int btnAlarmUp = 2131230723;
			
			// aapt resource value: 0x7f090004
			public const int dpAlarm = 2131230724;
			
			// aapt resource value: 0x7f090005
			public const int llAlarm = 2131230725;
			
			// aapt resource value: 0x7f090006
			public const int tpAlarm = 2131230726;
			
			// aapt resource value: 0x7f090007
			public const int txtAlarmHeading = 2131230727;
			
			// aapt resource value: 0x7f090008
			public const int txtAlarmPeriod = 2131230728;
			
			// aapt resource value: 0x7f090009
			public const int txtAlarmSubTitle = 2131230729;
			
			// aapt resource value: 0x7f09000a
			public const int txtAlarmText = 2131230730;

			// aapt resource value: 0x7f09000b
			public const int txtShowDate = 2131230731;
			
			// aapt resource value: 0x7f09000c
			public const int txtShowMonth = 2131230732;

			// aapt resource value: 0x7f09000d
			public const int uniformCount = 2131230733;
			
			// aapt resource value: 0x7f09000e
			public const int uniformOrientation = 2131230734;
			
			// aapt resource value: 0x7f09000f
			public const int uniformSidePositions = 2131230735;
			
			// aapt resource value: 0x7f090010
			public const int uniformStyle = 2131230736;
			
			// aapt resource value: 0x7f090011
			public const int vpiCirclePageIndicatorStyle = 2131230737;
			
			// aapt resource value: 0x7f090012
			public const int vpiIconPageIndicatorStyle = 2131230738;
			
			// aapt resource value: 0x7f090013
			public const int vpiLinePageIndicatorStyle = 2131230739;
			
			// aapt resource value: 0x7f090014
			public const int vpiTabPageIndicatorStyle = 2131230740;
			
			// aapt resource value: 0x7f090015
			public const int vpiTitlePageIndicatorStyle = 2131230741;
			
			// aapt resource value: 0x7f090016
			public const int vpiUnderlinePageIndicatorStyle = 2131230742;
			
			// aapt resource value: 0x7f090017
			public const int vpi__bottom_left = 2131230743;
			
			// aapt resource value: 0x7f090018
			public const int vpi__bottom_right = 2131230744;
			
			// aapt resource value: 0x7f090019
			public const int vpi__center = 2131230745;
			
			// aapt resource value: 0x7f09001a
			public const int vpi__center_horizontal = 2131230746;
			
			// aapt resource value: 0x7f09001b
			public const int vpi__center_vertical = 2131230747;
			
			// aapt resource value: 0x7f09001c
			public const int vpi__left_to_right = 2131230748;
			
			// aapt resource value: 0x7f09001d
			public const int vpi__right_to_left = 2131230749;
			
			// aapt resource value: 0x7f09001e
			public const int vpi__top_left = 2131230750;
			
			// aapt resource value: 0x7f09001f
			public const int vpi__top_right = 2131230751;
			
			// aapt resource value: 0x7f090020
			public const int vpi__vertical = 2131230752;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int activity_alerm_klock = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int tarRadio = 2130903041;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Mipmap {
			
			// aapt resource value: 0x7f040000
			public const int ic_launcher = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int ic_launcher_foreground = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int ic_launcher_round = 2130968578;
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f070000
			public const int action_settings = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int ApplicationName = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int canonical = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int hello_world = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int menagure = 2131165188;
			
			// aapt resource value: 0x7f070005
			public const int sample_string = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int sample_string_denormal = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int sample_string_large = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int title_activity_alerm_klock = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int tittle_activity_tar_radio = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public const int uniformCount = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int uniformOrientation = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int uniformSidePositions = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int uniformStyle = 2131165197;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f080000
			public const int Theme_Style = 2131296256;
			
			// aapt resource value: 0x7f080001
			public const int vpiStyle = 2131296257;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f050000
			public const int network_security_config = 2131034112;
		}
	}
}
#pragma warning restore 1591
