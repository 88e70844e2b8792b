/*
 * Plain data for one services-list cell: label, description and image file.
 */
using evneno.Models;

namespace evneno.ViewModels
{
   public  class VeggieViewModel
    {
        public string Name { get; set; }
        public string Desc { get; set; }
        public string Image { get; set; }
    }
}
