/*
 * Enums used across the application; several members are aliases of an earlier member and share
 * its value, for example ParaDirection.Input equals In (0).
 */
using System;
using System.Web;

namespace MainWebsite
{
    // -- Enum use in Application --- //
    public enum DType { BigInt = 1, Double = 2, Boolean = 3, Char = 4, DateTime = 5, Float = 6, Int = 7, Money = 8, Varchar = 9, Int64 = 10, Image = 11, VarChar = Varchar, VC = Varchar, BIGINT = BigInt };
    /// <summary>
    /// Output is an alias of Out, so both equal 2; Return (3) has no alias.
    /// </summary>
    public enum ParaDirection { In = 0, InOut = 1, Out = 2, Return = 3, Input = In, INPUT = In, Output = Out };
    /// <summary>
    /// SP is an alias of StoredProcedure, so both are 0, the default CType.
    /// </summary>
    public enum CType { StoredProcedure = 0, SQL = 1, SP = StoredProcedure };

    public enum FileTypes { Text = 0, JpgImage = 1, PngImage = 2, Contact = 3, VideoMov = 4, Excel = 5 };
    public enum App_Device { None = 0, Telegram = 1, Skype = 2, WhatsApp = 3 };
    /// <summary>
    /// Values run without gaps from Shape = 0 to Others = 10.
    /// </summary>
    public enum DiaTypes { Shape = 0, Color = 1, Purity = 2, Propotion = 3, Cut = 4, Polish = 5, Symm = 6, Fls = 7, Lab = 8, Size = 9, Others = 10 };

}
