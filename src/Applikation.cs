/*
 * Lists the applications as single-bit values with matching Description and Display names, so
 * several can be combined in one value with bitwise OR.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

#pragma warning disable CS1591

namespace cyteVo
{
    public enum Applikation
    {
        /// <summary>
        /// Each member has its own bit, from 1 up to 32, and All ORs all six to 63, so a test like
        /// (value &amp; WMS) != 0 picks out one application.
        /// </summary>
        [Description("JTL-Wawi")]
        [Display(Name = "JTL-Wawi")]
        WAWI = 1 << 0

        , [Description("JTL-WMS")]
        [Display(Name = "JTL-WMS")]
        WMS = 1 << 1

        , [Display(Name = "MobileApp")]
        [Description("MobileApp")]
        Mobile = 1 << 2

        , [Description("JTL-Packtisch+")]
        [Display(Name = "JTL-Packtisch+")]
        PACKTISCH = 1 << 3

        , [Description("JTL-Ameise")]
        [Display(Name = "JTL-Ameise")]
        Ameise = 1 << 4

        , [Display(Name = "Extern")]
        [Description("Extern")]
        Extern = 1 << 5

        , All
            = WAWI
                | WMS
                | Mobile
                | PACKTISCH
                | Ameise
                | Extern
    }
}
