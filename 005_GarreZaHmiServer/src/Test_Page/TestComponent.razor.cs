using BlazorBootstrap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;

namespace GarreZa.Hmi.Server.Test_Page
{
    [Route("/Test123")]
    public partial class TestComponent
    {
        bool displayfirst = false;
        bool automatic;
        string displaySwitchStatus;
        /// <summary>
        /// Both NumberInput fields bind to act, so typing in either one changes the other.
        /// </summary>
        double act = default;



        [Parameter]
        public string Name { get; set; } = "MyComponent";
        [Parameter]
        public EventCallback<MouseEventArgs> OnClick { get; set; }


        /// <summary>
        /// List of tuples to dynamically change the color of the UI elements depending on the state - true or false of the predicate
        /// </summary>
        List<(Func<int, bool> predicate, string[] colors)> ptc = new()
        {
            (number => (number <= 0) ? true : false, new string[]{"red","blue"}),
            (number => (number >= 5000) ? true : false, new string[]{"red","darkred"})
        };


        /// <summary>
        /// Toggle this variable between expanded and collapsed display of the left container
        /// </summary>
        void ToggleFirst(MouseEventArgs e)
        {
            // Every button on the page is bound here, so any of them expands or collapses the left
            // panel, and with it the column widths in col1 and col2.
            displayfirst = !displayfirst;
        }

        /// <summary>
        /// first column width of the main container(left container)
        /// </summary>
        string col1
        {
            get
            {
                if (!displayfirst)
                {
                    return "col-md-1";
                }
                else
                {
                    return "col-md-2";
                }
            }
        }

        /// <summary>
        /// second column of main container(right container)
        /// </summary>
        string col2
        {
            get
            {
                if (!displayfirst)
                {
                    // col1 and col2 must always add up to the 12-column Bootstrap grid: collapsed
                    // gives 1 + 11, expanded gives 2 + 10. Change both together or the row wraps.
                    return "col-md-11";
                }
                else
                {

                    return "col-md-10";
                }
            }
        }


        /// <summary>
        /// method for switching the mode controll
        /// </summary>
        void SwitchChanged(bool value)
        {
            // The switch passes only Value and ValueChanged, with no two-way binding, so automatic
            // changes only through this assignment.
            this.automatic = value;
            displaySwitchStatus = $"Switch Status: {value}, changed at {DateTime.Now.ToLocalTime()}.";
        }
    }
}
