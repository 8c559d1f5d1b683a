/*
 * Wraps one display colour from the server and keeps both the raw ColorData and a
 * System.Drawing.Color. The colour is converted by swapping the lowest and third-lowest bytes
 * whenever a colour is read or written. Checkin and Delete do not change one entry alone: they
 * check out the full colour list, edit a local array and check the whole array back in. Both then
 * invalidate the shared colour cache on the connection, so later lookups through FWColors read
 * fresh data.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using EloixClient.IndexServer;
    using System;
    using System.Drawing;

    public class FWColor : FWMasterDataBase
    {
        protected ColorData coreVal;
        protected Color colorVal;

        public FWColor(FWMasterDataInterface ifc, ColorData colorData) : base(ifc)
        {
            this.coreVal = colorData;
            int rgb = colorData.RGB;
            // Swaps the lowest and third-lowest bytes and drops the top byte, so a server value of
            // 0x0000FF becomes 0xFF0000 before it is passed to FromArgb.
            this.colorVal = Color.FromArgb((rgb & 0xff) << 0x10 | (rgb & 0xff00) | ((rgb >> 0x10) & 0xff));
        }

        public void Checkin()
        {
            // Reads the current list without a lock, because the whole list is sent back below.
            ColorData[] colorDataArray = ((IXServicePortIFAuth) base.Conn.Ix).checkoutColors(LockC.NO);
            int index = -1;
            // An id of -1 is never looked up, so that entry is always added as new.
            if (this.Id != -1)
            {
                // The index < 0 condition stops the search at the first entry whose id matches.
                for (int j = 0; (j < colorDataArray.Length) && (index < 0); j++)
                {
                    if (colorDataArray[j].id == this.Id)
                    {
                        index = j;
                    }
                }
            }
            // If no id matches, the array grows by one slot at the end to hold this colour.
            if (index == -1)
            {
                ColorData[] destinationArray = new ColorData[colorDataArray.Length + 1];
                for (int k = 0; k < colorDataArray.Length; k++)
                {
                    destinationArray[k] = colorDataArray[k];
                }
                index = destinationArray.Length - 1;
                colorDataArray = destinationArray;
            }
            // The chosen slot is replaced with a ColorData built from Core, and its RGB is then
            // overwritten from colorVal.
            ColorData data = colorDataArray[index] = new ColorData(this.Core);
            int rgb = this.colorVal.ToArgb();
            // Applies the same byte swap as the constructor in the reverse direction, so 0xFF0000
            // goes back to 0x0000FF.
            data.RGB = (((rgb & 0xff) << 0x10) | (rgb & 0xff00)) | ((rgb >> 0x10) & 0xff);
            ((IXServicePortIFAuth) base.Conn.Ix).checkinColors(colorDataArray, LockC.YES);
            // Checks the list out again and matches by name rather than id, because a newly added
            // colour may only get its id on the server. If no name matches, the old coreVal and
            // colorVal are kept.
            colorDataArray = ((IXServicePortIFAuth) base.Conn.Ix).checkoutColors(LockC.NO);
            for (int i = 0; i < colorDataArray.Length; i++)
            {
                if (this.Name.Equals(colorDataArray[i].name))
                {
                    this.coreVal = colorDataArray[i];
                    rgb = this.coreVal.RGB;
                    this.colorVal = Color.FromArgb((((rgb & 0xff) << 0x10) | (rgb & 0xff00)) | ((rgb >> 0x10) & 0xff));
                    break;
                }
            }
            base.Conn.MasterData.Colors.Invalidate();
        }

        public void Delete()
        {
            ColorData[] colorDataArray = ((IXServicePortIFAuth) base.Conn.Ix).checkoutColors(LockC.NO);
            // When the server holds one colour or none, nothing is deleted and the cache is not
            // invalidated.
            if (colorDataArray.Length > 1)
            {
                int index = -1;
                for (int j = 0; j < colorDataArray.Length; j++)
                {
                    // The match is by name, and only the first entry with that name is removed.
                    if (this.Name.Equals(colorDataArray[j].name))
                    {
                        index = j;
                        break;
                    }
                }
                if (index != -1)
                {
                    // Copies every entry except the matched one into an array that is one element
                    // shorter, then checks that array in as the full list.
                    ColorData[] remainingColorDataArray = new ColorData[colorDataArray.Length - 1];
                    int remainingIndex = 0;
                    for (int i = 0; i < colorDataArray.Length; i++)
                    {
                        if (i != index)
                        {
                            remainingColorDataArray[remainingIndex++] = colorDataArray[i];
                        }
                    }
                    ((IXServicePortIFAuth) base.Conn.Ix).checkinColors(remainingColorDataArray, LockC.YES);
                    base.Conn.MasterData.Colors.Invalidate();
                }
            }
        }

        public virtual ColorData Core =>
            this.coreVal;

        public virtual string Guid =>
            this.coreVal.guid;

        public virtual int Id =>
            this.coreVal.id;

        public virtual string Name =>
            this.coreVal.name;

        public virtual Color RGBColor =>
            this.colorVal;
    }
}
