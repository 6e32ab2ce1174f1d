namespace MainProject.Libs
{
    /// <summary>
    /// The kinds of file that the analysis reads, picked by extension.
    /// </summary>
    public enum fileType
    {
        Pdf,
        Jpeg,
        Png,
        Bmp,
        Tiff,
        Odt,
        Ods,
        Docx,
        Xlsx,
        Xlsm,
        Unknow
    }
}
