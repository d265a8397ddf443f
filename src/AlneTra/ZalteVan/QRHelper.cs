/*
 * Turns scanned QR text of the form "Type%value" into loyalty calls. GetQRType parses the segment
 * before the first '%' as a QRType name. QRBonusGainConfirm sends the second segment as the RRN of
 * a preauthorization approval. QRBonusSpend sends it as the merchant number of a spend through the
 * rule manager. After a successful call, both methods refresh the balance and write the totals
 * into the shared ZalteVanServices.Fields, which must already hold the customer and card
 * identifiers they read.
 */
using System;
using System.Threading.Tasks;
using ObriLix.Models;
using AlneTra.ZalteVan.Services;
using AlneTra.Models;
using AlneTra.Resources;
using AlneTra.Utility;

namespace AlneTra.ZalteVan
{
    public class QRHelper
    {
        /// <summary>
        /// For "QRBonusGain%12345", the segment "QRBonusGain" is trimmed and parsed. If parsing
        /// fails, TryParse leaves default(QRType) in qRType.
        /// </summary>
        public static QRType GetQRType(string text)
        {
            var qRType = QRType.QRNotDefined;
            // A null text throws in Split before TryParse runs, so it is caught here and
            // QRNotDefined is returned.
            try
            {
                Enum.TryParse(text.Split('%')[0].Trim(), out qRType);
            }
            catch (Exception)
            {
            }

            return qRType;
        }

        public static async Task<OperationResult<string>> QRBonusGainConfirm(string text)
        {
            // This fallback is returned when the QR type does not match, or when the balance
            // refresh throws.
            var notSucceed = new OperationResult<string> {
                IsSuccess = false,
                Message = AppResources.warningReadQRError
            };
            try
            {
                // Text without a '%' has no split[1], and the IndexOutOfRangeException is caught
                // by the outer catch.
                var split = text.Split('%');
                if (GetQRType(text) == QRType.QRBonusGain)
                {
                    // Approve
                    var result = await ZalteVanServices.ApprovePreauthorization(new ApprovePreAuthCriteria {
                        CustomerId = ZalteVanServices.Fields.CustomerId.ToString(),
                        VCardNo = ZalteVanServices.Fields.CardNo.ToString(),
                        VCardId = ZalteVanServices.Fields.CardId.ToString(),
                        ProcessCode = "100040",
                        RRN = split[1]
                    });
                    // The balance is refreshed only when the approval succeeds with a non-blank
                    // Result.
                    if (result != null && result.IsSuccess && !String.IsNullOrWhiteSpace(result.Result))
                    {
                        try
                        {
                            var balanceResult = await ZalteVanServices.GetCustomerBalance(new GetBalanceCriteria {
                                CardId = (int)ZalteVanServices.Fields.CardId,
                            });
                            // Only the first balance entry is used. An empty or null list leaves
                            // the stored amounts unchanged, and the approval result is still
                            // returned.
                            if (balanceResult != null && balanceResult.Result != null && balanceResult.Result.Length > 0)
                            {
                                ZalteVanServices.Fields.TotalAmount = balanceResult.Result[0].TotalAmount.ToString();
                                ZalteVanServices.Fields.AvailableAmount = balanceResult.Result[0].AvailableAmount.ToString();
                                ZalteVanServices.Fields.SpentAmount = balanceResult.Result[0].SpentAmount.ToString();
                            }
                            // The caller gets the approval result, not the balance.
                            return result;
                        }
                        catch (Exception ex)
                        {
                            // The exception is only logged here. Control then falls through to
                            // return notSucceed, even though the approval already went through.
                            await ExceptionManager.HandleExceptionAsync(ex, new System.Collections.Generic.Dictionary<string, string>() { { "Task", "QRHelper QRBonusGainConfirm API Connection" } });
                        }
                        return notSucceed;
                    }
                    // A failed or blank result is passed on so the caller sees the service's own
                    // message, and a null result becomes notSucceed.
                    return result ?? notSucceed;

                }
            }
            catch (Exception ex)
            {
                return await ExceptionManager.HandleExceptionAsync<string>(ex, new System.Collections.Generic.Dictionary<string, string>() { { "Task", "QRHelper QRBonusSpend" } }, AppResources.warningBonusError);
            }
            // This is reached only when the text is not a QRBonusGain code.
            return notSucceed;
        }

        /// <summary>
        /// The amount is forwarded as the given string, and the merchant number comes from the
        /// second '%' segment.
        /// </summary>
        public static async Task<OperationResult<string>> QRBonusSpend(string text, string amount)
        {
            var notSucceed = new OperationResult<string> {
                IsSuccess = false,
                Message = AppResources.warningReadQRError
            };
            try
            {
                var split = text.Split('%');

                if (GetQRType(text) == QRType.QRBonusSpent)
                {
                    // Spend Bonuses or Credit
                    var result = await ZalteVanServices.ExecuteVirtualRuleManager(new RuleManagerCriteria {
                        Amount = amount,
                        CardNo = ZalteVanServices.Fields.CardNo.ToString(),
                        EntryType = "1",
                        ProcessCode = "200044",
                        MerchantNo = split[1]
                    });
                    // As with the gain path, only a successful call with a non-blank Result
                    // refreshes the balance.
                    if (result != null && result.IsSuccess && !String.IsNullOrWhiteSpace(result.Result))
                    {
                        try
                        {
                            var balanceResult = await ZalteVanServices.GetCustomerBalance(new GetBalanceCriteria {
                                CardId = (int)ZalteVanServices.Fields.CardId,
                            });
                            if (balanceResult != null && balanceResult.Result != null && balanceResult.Result.Length > 0)
                            {
                                ZalteVanServices.Fields.TotalAmount = balanceResult.Result[0].TotalAmount.ToString();
                                ZalteVanServices.Fields.AvailableAmount = balanceResult.Result[0].AvailableAmount.ToString();
                                ZalteVanServices.Fields.SpentAmount = balanceResult.Result[0].SpentAmount.ToString();
                            }
                            return result;
                        }
                        catch (Exception ex)
                        {
                            // Unlike the gain path, a failed balance refresh here returns
                            // ExceptionManager's result with the bonus error message.
                            return await ExceptionManager.HandleExceptionAsync<string>(ex, new System.Collections.Generic.Dictionary<string, string>() { { "Task", "QRHelper QRBonusSpend API Connection" } }, AppResources.warningBonusError);
                        }
                    }
                    else
                    {
                        return result ?? notSucceed;
                    }
                }
            }
            catch (Exception ex)
            {
                return await ExceptionManager.HandleExceptionAsync<string>(ex, new System.Collections.Generic.Dictionary<string, string>() { { "Task", "QRHelper QRBonusSpend API Connection" } }, AppResources.warningBonusError);
            }
            // This is reached only when the text is not a QRBonusSpent code.
            return notSucceed;
        }
    }
}
