/*
 * Picks the 16-pixel icon for an ACL entry from a multi-binding. The values arrive in this order:
 * entry type (a boxed int or an AclItemType), entry number, current user id, and an optional
 * AND-group flag. If the first three are missing or have the wrong type, the result is null. Any
 * exception, such as an array with fewer than three elements or a non-bool fourth value, is
 * logged, and null is returned.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Converter to convert acl item type, acl item number and user id (and optionally an AND group flag) into the corresponding indicator icon (personal, everyone, group, user, inherited, key, not deletable)
    /// </summary>
    [ValueConversion(typeof(Int32[]), typeof(BitmapImage))]
    public class AclItemTypeAndNameToImageSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ImageSource returnValue = null;

            try
            {
                if (values == null)
                    return returnValue;

                // The type may come as a raw int or as the enum itself, so both are accepted. They
                // are normalised to an int below.
                if (values[0] == null || (!(values[0] is int) && !(values[0] is AclItemType)) )
                    return returnValue;

                if (values[1] == null || !(values[1] is int))
                    return returnValue;

                if (values[2] == null || !(values[2] is int))
                    return returnValue;

                // An enum value must be cast to AclItemType before the int cast; unboxing it
                // straight to int would throw.
                Int32 aclItemType = (values[0] is int) ? (int)values[0] : (int)((AclItemType)values[0]);
                Int32 aclItemNumber = (int)values[1];
                Int32 userId = (int)values[2];
                Boolean isAndGroup = false;
                // The AND-group flag is optional. If a fourth value is present it must be a bool,
                // or the cast throws and is caught below.
                if (values.Length >= 4)
                    isAndGroup = (bool)values[3];

                // The AND-group flag takes precedence over the entry type.
                if (isAndGroup)
                {
                    returnValue = StaticData.Images.ANDGroup16;
                }
                else
                {
                    switch (aclItemType)
                    {
                        case (int)AclItemType.AccessIdentityGroup:
                            // Item number 9999 selects the everyone icon; any other number shows
                            // the plain group icon.
                            returnValue = aclItemNumber == 9999 ? StaticData.Images.ImgEveryone16 : StaticData.Images.ImgGroup16;
                            break;
                        case (int)AclItemType.Inherted:
                            returnValue = StaticData.Images.InheritIcon16;
                            break;

                        case (int)AclItemType.PlainText:
                            returnValue = StaticData.Images.KeyIcon16;
                            break;

                        case (int)AclItemType.NotDeletable:
                            returnValue = StaticData.Images.SuchtoolsAbgelegtvon16;
                            break;

                        case (int)AclItemType.User:
                            // A user entry whose number equals the current user id shows the
                            // personal icon. For example, number 42 with user id 42 gives
                            // ImgPersonal16, while number 7 gives ImgUser16.
                            returnValue = (aclItemNumber == userId) ? StaticData.Images.ImgPersonal16 : StaticData.Images.ImgUser16;
                            break;
                        default:
                            returnValue = null;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("Converting acl item type into icon failed.", ex);
            }

            return returnValue;
        }

        /// <summary>
        /// One-way conversion only; nothing is converted back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
