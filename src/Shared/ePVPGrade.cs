/*
 * PVP grades in steps of ten from BEGINNER at 10 to MASTER at 60; MAX is 61.
 */
namespace Shared
{
    public enum ePVPGrade
    {
        NONE                = 0,
        BEGINNER            = 10,
        AMATEUR             = 20,
        SEMIPRO             = 30,
        PRO                 = 40,
        TOURPRO             = 50,
        MASTER              = 60,
        MAX,
    }
}
