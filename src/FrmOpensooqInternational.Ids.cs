/*
 * Turns a category name and a country name into values for the rest of the form: a category id and
 * an Opensooq country-site address prefix. Both methods test the input against their keys in order
 * with exact string equality and stop at the first match. Both return an empty string when nothing
 * matches, so callers must treat "" as "unknown". The methods share no state and need no order of
 * calls.
 */
using AngleSharp.Html.Dom;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmOpensooqInternational:FrmWithCallBack
    {
        /// <summary>
        /// Every key and every id here comes from Module1.SERT(text, number), and these calls run
        /// again on each lookup. Evaluation stops at the first key equal to Category. If two keys
        /// ever produced the same text, only the earlier branch's id could be returned.
        /// </summary>
        private string GetCategoryId(string Category)
        {
            // An unmatched Category leaves this default, so the method returns "".
            string Id = "";
            // C# == on strings is ordinal and case-sensitive. Category must match the key's text
            // exactly, with no trimming or case folding.
            if (Category == Module1.SERT("", 189493236))
                Id = Module1.SERT("", 472894675);
            else if (Category == Module1.SERT("", 285393370))
                Id = Module1.SERT("", 777615618);
            else if (Category == Module1.SERT("", 924478415))
                Id = Module1.SERT("", 1869262108);
            else if (Category == Module1.SERT("", 1654738580))
                Id = Module1.SERT("", 1769975868);
            else if (Category == Module1.SERT("", 446724947))
                Id = Module1.SERT("", 690484312);
            else if (Category == Module1.SERT("", 1831401866))
                Id = Module1.SERT("", 716566808);
            else if (Category == Module1.SERT("", 66149495))
                Id = Module1.SERT("❤❣❡❩✡❫❭❾❨❩❢✣❭❠❠", 432744204);
            else if (Category == Module1.SERT("", 1877376439))
                Id = Module1.SERT("", 908607671);
            else if (Category == Module1.SERT("", 1059357867))
                Id = Module1.SERT("", 64525617);
            else if (Category == Module1.SERT("˧˄ˇ˜ʅʈʅˮˌˁ˖", 903676581))
                Id = Module1.SERT("", 1354974072);
            else if (Category == Module1.SERT("ᅫᅃᅈᄁᅕᄆ\u1160ᅇᅕᅎᅏᅉᅈ", 724373798))
                Id = Module1.SERT("", 1056280275);
            else if (Category == Module1.SERT("", 1139193532))
                Id = Module1.SERT("", 731607752);
            else if (Category == Module1.SERT("ၕၣၴၰၯၥၣၵ", 994840582))
                Id = Module1.SERT("", 849407035);
            else if (Category == Module1.SERT("", 270909566))
                Id = Module1.SERT("꒩꒨꒹꒯꒭꒸꒥꒣꒢ꓡ꒸꒾꒭꒥꒢꒥꒢꒫ꓣ꒭꒠꒠", 1144890572);
            else if (Category == Module1.SERT("ޠމމނ߆ߋ߆\u07B5ޓޖޖފރދރވޒޕ", 1538459622))
                Id = Module1.SERT("", 1625864177);
            else if (Category == Module1.SERT("", 580800561))
                Id = Module1.SERT("ᵠᵭᵭᵩᵱᴯᵣᵬᵦᴯᵪᵭᵠᵠᵫᵧᵱᴭᵣᵮᵮ", 758586626);
            else if (Category == Module1.SERT("蠒蠧蠶蠱", 1994033218))
                Id = Module1.SERT("", 72055831);
            else if (Category == Module1.SERT("첽처첕첄", 1679412471))
                Id = Module1.SERT("", 1429985857);
            else if (Category == Module1.SERT("", 2040449693))
                Id = Module1.SERT("", 2110948157);
            else if (Category == Module1.SERT("ରଓଌ\u0B11ଗଐୃ\u0B45ୃଥଊଗ\u0B0Dଆଐଐ", 873139043))
                Id = Module1.SERT("", 1510718744);

            // Id is either the id from the first matching branch or the empty default.
            return Id;
        }

        /// <summary>The country site's address, then ?billing_country_cd= and its calling code, then &amp;.</summary>
        private string GetCountryId(string Country)
        {
            // An unlisted name, or one with other spelling or case, falls through to this empty
            // result. For example, "jordan", "UAE" or "Jordan " all return "".
            string Id = "";
            if (Country == "Jordan")
                Id = "https://jo.opensooq.com?billing_country_cd=962&";
            else if (Country == "Saudi Arabia")
                Id = "https://sa.opensooq.com?billing_country_cd=966&";
            else if (Country == "United Arab Emirates")
                Id = "https://ae.opensooq.com?billing_country_cd=971&";
            else if (Country == "Kuwait")
                Id = "https://kw.opensooq.com?billing_country_cd=965&";
            else if (Country == "Qatar")
                Id = "https://qa.opensooq.com?billing_country_cd=974&";
            else if (Country == "Bahrain")
                Id = "https://bh.opensooq.com?billing_country_cd=973&";
            else if (Country == "Oman")
                Id = "https://om.opensooq.com?billing_country_cd=968&";
            else if (Country == "Egypt")
                Id = "https://eg.opensooq.com?billing_country_cd=20&";
            else if (Country == "Iraq")
                Id = "https://iq.opensooq.com?billing_country_cd=964&";
            else if (Country == "Lebanon")
                Id = "https://lb.opensooq.com?billing_country_cd=961&";
            else if (Country == "Palestine")
                Id = "https://ps.opensooq.com?billing_country_cd=970&";
            else if (Country == "Libya")
                Id = "https://ly.opensooq.com?billing_country_cd=218&";
            else if (Country == "Yemen")
                Id = "https://ye.opensooq.com?billing_country_cd=967&";
            else if (Country == "Sudan")
                Id = "https://sd.opensooq.com?billing_country_cd=249&";
            else if (Country == "Morocco")
                Id = "https://ma.opensooq.com?billing_country_cd=212&";
            else if (Country == "Algeria")
                Id = "https://dz.opensooq.com?billing_country_cd=213&";
            else if (Country == "Tunisia")
                Id = "https://tn.opensooq.com?billing_country_cd=216&";
            else if (Country == "Syria")
                Id = "https://sy.opensooq.com?billing_country_cd=963&";

            // The result is either the full prefix for the first matching country or "". It is
            // never partly built.
            return Id;
        }
    }
}
