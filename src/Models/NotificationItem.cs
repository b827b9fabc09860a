/*
 * Holds a notification's id, message text and timestamp string, and supplies thirteen hard-coded
 * notifications. getAllNotification builds a new list on every call, and nothing is read from
 * storage or the network.
 */
using System.Collections.Generic;

namespace SELRIREN.Models
{
    public class NotificationItem
    {
        public NotificationItem(int id,string text,string date)
        {
            Id = id;
            Text = text;
            Date = date;
        }
        public int Id { get; set; }
        public string Text { get; set; }
        public string Date { get; set; }

        public static IEnumerable<NotificationItem> getAllNotification()
        {
            List<NotificationItem> notificationItems = new List<NotificationItem>();
            // Ids are not unique: this entry and the next both use 1, so a lookup by Id can match
            // two items.
            notificationItems.Add(new NotificationItem(1,"License has been successfully renewed, the transaction id is TXZ000000XCDFFF, Thank you", "15/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(1,"License is going to expire within 2 days, please renew it.", "15/08/2018 09:30:20"));
            notificationItems.Add(new NotificationItem(2,"License is going to expire within 3 days, please renew it.", "14/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(3,"License is going to expire within 4 days, please renew it.", "13/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(4,"License is going to expire within 5 days, please renew it.", "12/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(5,"License is going to expire within 6 days, please renew it.", "11/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(6,"License is going to expire within 7 days, please renew it.", "10/08/2018 11:30:20"));
            // Days before the 10th have no leading zero, so parsing needs a pattern like
            // d/MM/yyyy; with dd/MM/yyyy, 9/08/2018 fails to parse.
            notificationItems.Add(new NotificationItem(7,"License is going to expire within 8 days, please renew it.", "9/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(8,"License is going to expire within 9 days, please renew it.", "8/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(9,"License is going to expire within 2 days, please renew it.", "7/08/2018 11:30:20"));
            // Entries are in insertion order, not time order: this one goes back to 15/08 after
            // 7/08, and as plain text 15/08/2018 sorts before 9/08/2018.
            notificationItems.Add(new NotificationItem(10,"License is going to expire within 2 days, please renew it.", "15/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(11,"Your password is changed successfully.", "15/08/2018 11:30:20"));
            notificationItems.Add(new NotificationItem(12, "Welcome to the board.", "15/08/2018 11:30:20"));
           


            return notificationItems;
        }
    }
}
