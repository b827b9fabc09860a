#pragma warning disable 1591

namespace SELRIREN.Android {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		static Resource() {
		}
		
		public static void UpdateIdValues() {
		}
	}
}
