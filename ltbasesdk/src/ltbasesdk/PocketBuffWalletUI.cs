using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace ltbasesdk
{
    /// <summary>
    /// QR code popup (wallet pay): a title, the QR code of a string as a RawImage texture and a
    /// close button. One at a time: showing again replaces an open popup.
    /// </summary>
    public class PocketBuffWalletUI
    {
        private const int QRSize = 256;
        private static PocketBuffWalletUI instance;
        static object _lock = new object();
        private GameObject root;
        private LTBaseQRcodeListener mListener;

        private PocketBuffWalletUI()
        {
        }

        public static PocketBuffWalletUI GetInstance()
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new PocketBuffWalletUI();
                    }
                }
            }
            return instance;
        }

        public void ShowUI(string qrCode, string title, LTBaseQRcodeListener listener)
        {
            LTBaseSdkLog.Log("PocketBuffWalletUI ShowUI qrCode = " + qrCode);
            if (root != null)
            {
                UnityEngine.Object.Destroy(root);
            }
            mListener = listener;
            root = LTMessageBoxUI.CreateRoot("PocketBuffWalletUI");
            LTMessageBoxUI.AddText(root, "Title", title);
            GameObject image = new GameObject("QRCode");
            image.transform.SetParent(root.transform, false);
            image.AddComponent<RawImage>().texture = Encode(qrCode);
            LTMessageBoxUI.AddButton(root, "CloseButton", "Close", OnCloseClick);
        }

        /// <summary>
        /// Closes the popup and tells the listener and the game; does nothing when none is open.
        /// </summary>
        public void OnCloseClick()
        {
            if (root == null)
            {
                LTBaseSdkLog.Log("PocketBuffWalletUI OnCloseClick: nothing open");
                return;
            }
            LTBaseSdkLog.Log("PocketBuffWalletUI OnCloseClick");
            UnityEngine.Object.Destroy(root);
            root = null;
            LTBaseQRcodeListener listener = mListener;
            mListener = null;
            listener?.QRcodeClose();
            LTBaseUnionCallBack.sdkQRcodeClose();
        }

        /// <summary>
        /// The QR code as a black on white texture; null (logged) when the text cannot be encoded.
        /// Row 0 of a texture is the bottom one, so the rows are flipped.
        /// </summary>
        private static Texture2D Encode(string text)
        {
            BitMatrix matrix;
            try
            {
                Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
                hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
                matrix = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, QRSize, QRSize, hints);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.LogError("PocketBuffWalletUI QR encode failed: " + e.Message);
                return null;
            }
            Color32[] pixels = new Color32[matrix.Width * matrix.Height];
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    byte v = matrix[x, y] ? (byte)0 : (byte)255;
                    pixels[(matrix.Height - 1 - y) * matrix.Width + x] = new Color32(v, v, v, 255);
                }
            }
            Texture2D texture = new Texture2D(matrix.Width, matrix.Height);
            texture.SetPixels32(pixels);
            texture.Apply();
            return texture;
        }
    }
}
