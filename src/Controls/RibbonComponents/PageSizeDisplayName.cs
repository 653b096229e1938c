/*
 * Lists 171 named paper and media sizes, each paired through a Description attribute with the text
 * a user reads, such as "A4" for ISOA4 or "Letter" for NorthAmericaLetter. No member has an
 * explicit value, so each one's value is its declaration position: Unknown is 0 and CreditCard is
 * 170. Members are grouped as ISO, Japanese, JIS, North American, other metric, PRC and roll
 * sizes, followed by further Japanese, North American and card sizes. Within a group, multi-digit
 * numbers often sit where text ordering puts them.
 */
using System.ComponentModel;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{


    public enum PageSizeDisplayName
    {

        /// <summary>
        /// Unknown is 0, so it is the value of an unset field or default(PageSizeDisplayName), and
        /// its text reads "Custom" rather than "Unknown".
        /// </summary>
        [Description("Custom")]
        Unknown,

        /// <summary>
        /// The description text drops the ISO prefix, so Enum.Parse on the displayed "A0" finds no
        /// member; mapping displayed text back to a value has to read the attributes.
        /// </summary>
        [Description("A0")]
        ISOA0,

        [Description("A1")]
        ISOA1,

        /// <summary>
        /// ISOA10 is 3, between ISOA1 at 2 and ISOA2 at 4, so comparing values does not order the A
        /// series by size.
        /// </summary>
        [Description("A10")]
        ISOA10,

        [Description("A2")]
        ISOA2,

        [Description("A3")]
        ISOA3,

        /// <summary>
        /// Rotated and Extra variants follow their base size: ISOA3 is 5, ISOA3Rotated 6 and
        /// ISOA3Extra 7.
        /// </summary>
        [Description("A3 Rotated")]
        ISOA3Rotated,

        [Description("A3 Extra")]
        ISOA3Extra,

        [Description("A4")]
        ISOA4,

        [Description("A4 Rotated")]
        ISOA4Rotated,

        [Description("A4 Extra")]
        ISOA4Extra,

        [Description("A5")]
        ISOA5,

        [Description("A5 Rotated")]
        ISOA5Rotated,

        [Description("A5 Extra")]
        ISOA5Extra,

        [Description("A6")]
        ISOA6,

        [Description("A6 Rotated")]
        ISOA6Rotated,

        [Description("A7")]
        ISOA7,

        [Description("A8")]
        ISOA8,

        [Description("A9")]
        ISOA9,

        [Description("B0")]
        ISOB0,

        [Description("B1")]
        ISOB1,

        [Description("B10")]
        ISOB10,

        [Description("B2")]
        ISOB2,

        [Description("B3")]
        ISOB3,

        [Description("B4")]
        ISOB4,

        [Description("B4 Envelope")]
        ISOB4Envelope,

        [Description("B5 Envelope")]
        ISOB5Envelope,

        [Description("B5 Extra")]
        ISOB5Extra,

        [Description("B7")]
        ISOB7,

        [Description("B8")]
        ISOB8,

        [Description("B9")]
        ISOB9,

        [Description("C0")]
        ISOC0,

        [Description("C1")]
        ISOC1,

        [Description("C10")]
        ISOC10,

        [Description("C2")]
        ISOC2,

        [Description("C3")]
        ISOC3,

        [Description("C3 Envelope")]
        ISOC3Envelope,

        [Description("C4")]
        ISOC4,

        [Description("C4 Envelope")]
        ISOC4Envelope,

        [Description("C5")]
        ISOC5,

        [Description("C5 Envelope")]
        ISOC5Envelope,

        [Description("C6")]
        ISOC6,

        [Description("C6 Envelope")]
        ISOC6Envelope,

        [Description("C6C5 Envelope")]
        ISOC6C5Envelope,

        [Description("C7")]
        ISOC7,

        [Description("C8")]
        ISOC8,

        [Description("C9")]
        ISOC9,

        [Description("DL Envelope")]
        ISODLEnvelope,

        [Description("DL Envelope Rotated")]
        ISODLEnvelopeRotated,

        [Description("SRA 3")]
        ISOSRA3,

        /// <summary>
        /// JapanQuadrupleHagakiPostcard is 50, between the ISO and JIS groups, away from the other
        /// Hagaki members at 69, 70, 153 and 154.
        /// </summary>
        [Description("Quadruple Hagaki Postcard")]
        JapanQuadrupleHagakiPostcard,

        /// <summary>
        /// JIS B sizes carry the full standard name in their text, which keeps them apart from the
        /// ISO B entries shown simply as B0 to B10.
        /// </summary>
        [Description("Japanese Industrial Standard B0")]
        JISB0,

        [Description("Japanese Industrial Standard B1")]
        JISB1,

        [Description("Japanese Industrial Standard B10")]
        JISB10,

        [Description("Japanese Industrial Standard B2")]
        JISB2,

        [Description("Japanese Industrial Standard B3")]
        JISB3,

        [Description("Japanese Industrial Standard B4")]
        JISB4,

        [Description("Japanese Industrial Standard B4 Rotated")]
        JISB4Rotated,

        [Description("Japanese Industrial Standard B5")]
        JISB5,

        [Description("Japanese Industrial Standard B5 Rotated")]
        JISB5Rotated,

        [Description("Japanese Industrial Standard B6")]
        JISB6,

        [Description("Japanese Industrial Standard B6 Rotated")]
        JISB6Rotated,

        [Description("Japanese Industrial Standard B7")]
        JISB7,

        [Description("Japanese Industrial Standard B8")]
        JISB8,

        [Description("Japanese Industrial Standard B9")]
        JISB9,

        [Description("Chou 3 Envelope")]
        JapanChou3Envelope,

        [Description("Chou 3 Envelope Rotated")]
        JapanChou3EnvelopeRotated,

        [Description("Chou 4 Envelope")]
        JapanChou4Envelope,

        [Description("Chou 4 Envelope Rotated")]
        JapanChou4EnvelopeRotated,

        [Description("Hagaki Postcard")]
        JapanHagakiPostcard,

        [Description("Hagaki Postcard Rotated")]
        JapanHagakiPostcardRotated,

        [Description("Kaku 2 Envelope")]
        JapanKaku2Envelope,

        [Description("Kaku 2 Envelope Rotated")]
        JapanKaku2EnvelopeRotated,

        [Description("Kaku 3 Envelope")]
        JapanKaku3Envelope,

        [Description("Kaku 3 Envelope Rotated")]
        JapanKaku3EnvelopeRotated,

        /// <summary>
        /// JapanYou4Envelope is 75, while its rotated form is 160 and You 1 to 3 are 157 to 159, so
        /// related sizes are not numerically contiguous.
        /// </summary>
        [Description("You 4 Envelope")]
        JapanYou4Envelope,

        [Description("10 x 11")]
        NorthAmerica10x11,

        [Description("10 x 14")]
        NorthAmerica10x14,

        [Description("11 x 17")]
        NorthAmerica11x17,

        /// <summary>
        /// NorthAmerica9x11 is 79, after NorthAmerica11x17 at 78, following the text order of the
        /// names.
        /// </summary>
        [Description("9 x 11")]
        NorthAmerica9x11,

        [Description("Architecture A Sheet")]
        NorthAmericaArchitectureASheet,

        [Description("Architecture B Sheet")]
        NorthAmericaArchitectureBSheet,

        [Description("Architecture C Sheet")]
        NorthAmericaArchitectureCSheet,

        [Description("Architecture D Sheet")]
        NorthAmericaArchitectureDSheet,

        [Description("Architecture E Sheet")]
        NorthAmericaArchitectureESheet,

        [Description("C Sheet")]
        NorthAmericaCSheet,

        [Description("D Sheet")]
        NorthAmericaDSheet,

        [Description("E Sheet")]
        NorthAmericaESheet,

        [Description("Executive")]
        NorthAmericaExecutive,

        [Description("German Legal Fanfold")]
        NorthAmericaGermanLegalFanfold,

        [Description("German Standard Fanfold")]
        NorthAmericaGermanStandardFanfold,

        [Description("Legal")]
        NorthAmericaLegal,

        [Description("Legal Extra")]
        NorthAmericaLegalExtra,

        [Description("Letter")]
        NorthAmericaLetter,

        [Description("Letter Rotated")]
        NorthAmericaLetterRotated,

        [Description("Letter Extra")]
        NorthAmericaLetterExtra,

        [Description("Letter Plus")]
        NorthAmericaLetterPlus,

        [Description("Monarch Envelope")]
        NorthAmericaMonarchEnvelope,

        [Description("Note")]
        NorthAmericaNote,

        [Description("#10 Envelope")]
        NorthAmericaNumber10Envelope,

        [Description("#10 Envelope Rotated")]
        NorthAmericaNumber10EnvelopeRotated,

        /// <summary>
        /// NorthAmericaNumber9Envelope is 101, after both #10 entries at 99 and 100.
        /// </summary>
        [Description("#9 Envelope")]
        NorthAmericaNumber9Envelope,

        [Description("#11 Envelope")]
        NorthAmericaNumber11Envelope,

        [Description("#12 Envelope")]
        NorthAmericaNumber12Envelope,

        [Description("#14 Envelope")]
        NorthAmericaNumber14Envelope,

        [Description("Personal Envelope")]
        NorthAmericaPersonalEnvelope,

        [Description("Quarto")]
        NorthAmericaQuarto,

        [Description("Statement")]
        NorthAmericaStatement,

        [Description("Super A")]
        NorthAmericaSuperA,

        [Description("Super B")]
        NorthAmericaSuperB,

        [Description("Tabloid")]
        NorthAmericaTabloid,

        [Description("Tabloid Extra")]
        NorthAmericaTabloidExtra,

        /// <summary>
        /// Other metric sizes run from 112 to 116 and show without their prefix, as "A4 Plus", "A3
        /// Plus" and so on.
        /// </summary>
        [Description("A4 Plus")]
        OtherMetricA4Plus,

        [Description("A3 Plus")]
        OtherMetricA3Plus,

        [Description("Folio")]
        OtherMetricFolio,

        [Description("Invite Envelope")]
        OtherMetricInviteEnvelope,

        [Description("Italian Envelope")]
        OtherMetricItalianEnvelope,

        /// <summary>
        /// PRC envelopes run from 117 to 141, each rotated form right after its base; PRC10Envelope
        /// at 119 comes before PRC2Envelope at 123.
        /// </summary>
        [Description("PRC #1 Envelope")]
        PRC1Envelope,

        [Description("PRC #1 Envelope Rotated")]
        PRC1EnvelopeRotated,

        [Description("PRC #10 Envelope")]
        PRC10Envelope,

        [Description("PRC #10 Envelope Rotated")]
        PRC10EnvelopeRotated,

        [Description("PRC 16K")]
        PRC16K,

        [Description("PRC 16K Rotated")]
        PRC16KRotated,

        [Description("PRC #2 Envelope")]
        PRC2Envelope,

        [Description("PRC #2 Envelope Rotated")]
        PRC2EnvelopeRotated,

        [Description("PRC 32K")]
        PRC32K,

        [Description("PRC 32K Rotated")]
        PRC32KRotated,

        /// <summary>
        /// PRC32KBig is 127, after the rotated 32K entry at 126.
        /// </summary>
        [Description("PRC 32K Big")]
        PRC32KBig,

        [Description("PRC #3 Envelope")]
        PRC3Envelope,

        [Description("PRC #3 Envelope Rotated")]
        PRC3EnvelopeRotated,

        [Description("PRC #4 Envelope")]
        PRC4Envelope,

        [Description("PRC #4 Envelope Rotated")]
        PRC4EnvelopeRotated,

        [Description("PRC #5 Envelope")]
        PRC5Envelope,

        [Description("PRC #5 Envelope Rotated")]
        PRC5EnvelopeRotated,

        [Description("PRC #6 Envelope")]
        PRC6Envelope,

        [Description("PRC #6 Envelope Rotated")]
        PRC6EnvelopeRotated,

        [Description("PRC #7 Envelope")]
        PRC7Envelope,

        [Description("PRC #7 Envelope Rotated")]
        PRC7EnvelopeRotated,

        [Description("PRC #8 Envelope")]
        PRC8Envelope,

        [Description("PRC #8 Envelope Rotated")]
        PRC8EnvelopeRotated,

        [Description("PRC #9 Envelope")]
        PRC9Envelope,

        [Description("PRC #9 Envelope Rotated")]
        PRC9EnvelopeRotated,

        /// <summary>
        /// Roll sizes take 142 to 152 and pad the width to two digits, so Roll04Inch also sorts
        /// before Roll12Inch by name.
        /// </summary>
        [Description("4-inch wide roll")]
        Roll04Inch,

        [Description("6-inch wide roll")]
        Roll06Inch,

        [Description("8-inch wide roll")]
        Roll08Inch,

        [Description("12-inch wide roll")]
        Roll12Inch,

        [Description("15-inch wide roll")]
        Roll15Inch,

        [Description("18-inch wide roll")]
        Roll18Inch,

        [Description("22-inch wide roll")]
        Roll22Inch,

        [Description("24-inch wide roll")]
        Roll24Inch,

        [Description("30-inch wide roll")]
        Roll30Inch,

        [Description("36-inch wide roll")]
        Roll36Inch,

        [Description("54-inch wide roll")]
        Roll54Inch,

        /// <summary>
        /// From here to the end, values 153 to 170 hold Japanese, North American and card sizes
        /// placed apart from their groups above.
        /// </summary>
        [Description("Double Hagaki Postcard")]
        JapanDoubleHagakiPostcard,

        [Description("Double Hagaki Postcard Rotated")]
        JapanDoubleHagakiPostcardRotated,

        [Description("L Photo")]
        JapanLPhoto,

        [Description("2L Photo")]
        Japan2LPhoto,

        [Description("You 1 Envelope")]
        JapanYou1Envelope,

        [Description("You 2 Envelope")]
        JapanYou2Envelope,

        [Description("You 3 Envelope")]
        JapanYou3Envelope,

        [Description("You 4 Envelope Rotated")]
        JapanYou4EnvelopeRotated,

        [Description("You 6 Envelope")]
        JapanYou6Envelope,

        [Description("You 6 Envelope Rotated")]
        JapanYou6EnvelopeRotated,

        /// <summary>
        /// NorthAmerica4x6 to NorthAmerica14x17, 163 to 168, follow size order, unlike the 10x11 to
        /// 9x11 run at 76 to 79.
        /// </summary>
        [Description("4 x 6")]
        NorthAmerica4x6,

        [Description("4 x 8")]
        NorthAmerica4x8,

        [Description("5 x 7")]
        NorthAmerica5x7,

        [Description("8 x 10")]
        NorthAmerica8x10,

        [Description("10 x 12")]
        NorthAmerica10x12,

        [Description("14 x 17")]
        NorthAmerica14x17,

        [Description("Business card")]
        BusinessCard,

        /// <summary>
        /// Inserting or removing a member anywhere before CreditCard, value 170, renumbers every
        /// member after it, so any stored numeric value would then name a different size.
        /// </summary>
        [Description("Credit card")]
        CreditCard,
    }
}
