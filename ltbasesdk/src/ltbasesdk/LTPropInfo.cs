/*
 * Holds one prop's id, name, price, file and pack id as text. praseToPropInfo builds an instance
 * from a LitJson object by reading each key through OBRARAUtils.getJsonString. The Props property
 * is not filled by that parser and is set only through its own setter.
 */
using LitJson;

namespace ltbasesdk
{
    public class LTPropInfo
    {

        /// <summary>
        /// Not read by praseToPropInfo, so a parsed instance has null here until a caller sets
        /// Props.
        /// </summary>
        private string props;

        private string propId;

        private string propName;

        private string propPrice;

        private string propFile;

        private string packId;

        public string Props
        {
            get
            {
                return props;
            }
            set
            {
                props = value;
            }
        }

        public string PropId
        {
            get
            {
                return propId;
            }
            set
            {
                propId = value;
            }
        }

        public string PropName
        {
            get
            {
                return propName;
            }
            set
            {
                propName = value;
            }
        }

        public string PropPrice
        {
            get
            {
                return propPrice;
            }
            set
            {
                propPrice = value;
            }
        }

        public string PropFile
        {
            get
            {
                return propFile;
            }
            set
            {
                propFile = value;
            }
        }

        public string PackId
        {
            get
            {
                return packId;
            }
            set
            {
                packId = value;
            }
        }

        /// <summary>
        /// Writes the backing fields directly. A JsonException from any read is caught and turned
        /// into a null return, discarding the partly filled object. Any other exception is not
        /// caught here and propagates to the caller.
        /// </summary>
        public static LTPropInfo praseToPropInfo(JsonData jObject)
        {
            LTPropInfo ltPropInfo = new LTPropInfo();
            try
            {
                ltPropInfo.propId = OBRARAUtils.getJsonString(jObject, "propId");
                ltPropInfo.propName = OBRARAUtils.getJsonString(jObject, "propName");
                ltPropInfo.propPrice = OBRARAUtils.getJsonString(jObject, "propPrice");
                ltPropInfo.propFile = OBRARAUtils.getJsonString(jObject, "propFile");
                ltPropInfo.packId = OBRARAUtils.getJsonString(jObject, "packId");


                return ltPropInfo;
            }
            catch (JsonException)
            {


            }
            return null;


        }
    }
}
