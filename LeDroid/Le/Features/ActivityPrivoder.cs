namespace Le.Features
{
    public static class ActivityPrivoder
    {
        /// <summary>
        /// Request codes whose results the activity hands on as ActivityResultMessage
        /// </summary>
        public enum ActivityRequestCode
        {
            RequestWaitProperty = 16,
            RequestScanBarcode = 238,
            RequestVoiceCapture = 255,
        }
    }
}
