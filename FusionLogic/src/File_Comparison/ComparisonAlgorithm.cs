namespace FusionLogic.File_Comparison
{
    /*
     * How files of equal size are compared: by digest, by sampled byte ranges or byte by byte
     */
    public enum ComparisonAlgorithm
    {
        MD5,
        Sha1,
        Sha256,
        Sha512,
        ByteRange,
        ByteToByte
    }
}
