/*
 * Holds a branch's name, address, phone numbers, email, working hours text and map coordinates,
 * and builds a fixed list of seven branches. Names, addresses and working hours come from
 * AppResources, so they follow the resource culture, while phone numbers, email and coordinates
 * are literal values. Coordinates are latitude and longitude in decimal degrees.
 */
using System.Collections.Generic;
using SELRIREN.Resx;

namespace SELRIREN.Models
{
    public class RENVOFENBranchItem
    {
        public RENVOFENBranchItem(string branchName,string branchAddress,string telNo,string mobNo,string emailId,string workingPeriod,double latitude,double longitude) 
        {
            BranchName = branchName;
            BranchAddress = branchAddress;
            TelNo = telNo;
            MobNo = mobNo;
            EmailId = emailId;
            WorkingPeriod = workingPeriod;
            Latitude = latitude;
            Longitude = longitude;      
        }

        public string BranchName { get; set; }
        public string BranchAddress { get; set; }
        public string TelNo { get; set; }
        public string MobNo { get; set; }
        public string EmailId { get; set; }
        public string WorkingPeriod { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// Builds a new list on each call in a fixed order: Abu Dhabi, Dubai, Sharjah, Ajman, Al
        /// Ain, Fujairah, then Ras Al Khaimah.
        /// </summary>
        public static IEnumerable<RENVOFENBranchItem> getAllRENVOFENBranches()
        {
            List<RENVOFENBranchItem> renvoFenBranchItems = new List<RENVOFENBranchItem>();
            // Only this entry has its own address resource; the other six pass their city label as
            // the address too, so an address view shows just the city name for them.
            renvoFenBranchItems.Add(new RENVOFENBranchItem(AppResources.AbudhabiLabel, AppResources.RENVOFENAddressText, "600000000", "+971(02)0000001", "info@media-office.example", AppResources.WorkingHoursLabel, 24.461819, 54.388988));
          
        
            // Latitude comes before longitude in the argument list; swapping them would give
            // 55.364964, 25.274643 here and place the point somewhere else entirely.
            renvoFenBranchItems.Add(new RENVOFENBranchItem(AppResources.DubaiLabel, AppResources.DubaiLabel, "600000000", "+971(04)0000002", "info@media-office.example", AppResources.WorkingHoursLabel, 25.274643, 55.364964));
     
        
            renvoFenBranchItems.Add(new RENVOFENBranchItem(AppResources.SharjahLabel, AppResources.SharjahLabel, "600000000", "+971(06)0000003", "info@media-office.example", AppResources.WorkingHoursLabel, 25.363746, 55.391393));
       
            // Ajman reuses the phone strings of Sharjah, and Al Ain those of Abu Dhabi, so a phone
            // number alone cannot identify a branch.
            renvoFenBranchItems.Add(new RENVOFENBranchItem(AppResources.AjmanLabel, AppResources.AjmanLabel, "600000000", "+971(06)0000003", "info@media-office.example", AppResources.WorkingHoursLabel, 25.4030308, 55.4395229));
   
            renvoFenBranchItems.Add(new RENVOFENBranchItem(AppResources.AlAinLabel, AppResources.AlAinLabel, "600000000", "+971(02)0000001", "info@media-office.example", AppResources.WorkingHoursLabel, 24.241458, 55.750587));
           
            renvoFenBranchItems.Add(new RENVOFENBranchItem(AppResources.FujairahLabel, AppResources.FujairahLabel, "600000000", "+971(09)0000004", "info@media-office.example", AppResources.WorkingHoursLabel, 25.118478, 56.3390877));
           
            renvoFenBranchItems.Add(new RENVOFENBranchItem(AppResources.RasAlKhaimahLabel, AppResources.RasAlKhaimahLabel, "600000000", "+971(07)0000005", "info@media-office.example", AppResources.WorkingHoursLabel, 25.789865, 55.964184));
          

            return renvoFenBranchItems;
        }

    }
}
