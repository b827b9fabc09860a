/*
 * Defines three MvvmCross messenger payloads: a selected year with a type name, a network
 * connectivity flag and a side drawer open flag. Each passes its sender to MvxMessage and exposes
 * its values as settable properties.
 */
using MvvmCross.Plugin.Messenger;

namespace SELRIREN.Messenger
{
    public class YearMessage : MvxMessage
    {
        public YearMessage(object sender, int selectedYear, string typeName)
              : base(sender)
        {
            SelectedYear = selectedYear;
            TypeName = typeName;
        }


        public int SelectedYear
        {
            set;
            get;
        }

        public string TypeName
        {
            set;
            get;
        }
    }

    public class NetworkMessage : MvxMessage
    {
        public NetworkMessage(object sender, bool isConnected)
              : base(sender)
        {
            this.isConnected = isConnected;
        }

        /// <summary>
        /// The property keeps its lowercase name, so subscribers read message.isConnected.
        /// </summary>
        public bool isConnected
        {
            set;
            get;
        }

    }
    public class SideDrawerMessage : MvxMessage
    {
        public SideDrawerMessage(object sender, bool isOpen)
              : base(sender)
        {
            IsOpen = isOpen;
        }

        public bool IsOpen
        {
            set;
            get;
        }

    }
}
