using AngleSharp.Html.Dom;
using Newtonsoft.Json.Linq;
using Obsalin.Enums;
using Obsalin.Publish;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmOpensooqInternational:FrmWithCallBack
    {
        private string GetCategoryId(string Category)
        {
            string Id = "";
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

            return Id;
        }
    }
}
