/*
 * A menu entry whose TargetType the constructor sets to HomePageDetail, so it points there unless
 * another type is assigned.
 */
using System;
using SELRIREN.Views;

namespace SELRIREN.Models
{
    public class HomePageMenuItem
    {
        public HomePageMenuItem()
        {
            TargetType = typeof(HomePageDetail);
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string LeftIcon { get; set; }

        public Type TargetType { get; set; }
    }
}
