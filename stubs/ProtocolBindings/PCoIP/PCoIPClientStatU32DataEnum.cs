// Stand-in for the PCoIP client SDK binding's PCoIPClientStatU32DataEnum: a session statistic.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public enum PCoIPClientStatU32DataEnum
    {
        PCOIP_CLIENT_STAT_SSIG_COMPLETED,
        PCOIP_CLIENT_STAT_STREAMING,
        PCOIP_CLIENT_STAT_ROUND_TRIP_TIME
    }
}
