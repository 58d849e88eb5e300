/*
 * Validates the six time ranges (three schedule-recording, three event-recording) held by a
 * ScheduleViewModel and marks which ones are in error. CheckSchedule first runs
 * CheckScheduleDateTime on each range, clearing or setting that range's error flag, and calls
 * CheckOverlap only when all six pass. CheckOverlap turns the ranges into minutes-since-midnight
 * lists whose indices 0 to 5 match the cases in setErrorFlag. It then compares pairs and flags the
 * first conflicting pair it finds. The view model's error flags are the shared state: the
 * per-range pass resets them, and the overlap pass only raises them.
 */
using System.Collections.Generic;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist {
    public static partial class DeviceSettingAssistant {
        /// <summary>
        /// Returns true only when every range is well formed and no two compared ranges overlap. A
        /// null view model skips every check and yields true, since CheckOverlap also returns true
        /// for null. Each range check runs regardless of earlier failures, so every malformed range
        /// gets flagged in a single call.
        /// </summary>
        public static bool CheckSchedule(ScheduleViewModel schVm) {
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Start");
            bool result = true;

            if (schVm != null) {
                // A passing range has its flag cleared here, which also removes any flag left by
                // an earlier overlap failure; CheckOverlap never clears flags itself.
                if (CheckScheduleDateTime(schVm.ScheduleRecordRange1StartHour, schVm.ScheduleRecordRange1StartMinute, schVm.ScheduleRecordRange1EndHour, schVm.ScheduleRecordRange1EndMinute)) {
                    schVm.IsSch1Error = false;
                } else {
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Schedule 1 invalid.");
                    result = false;
                    schVm.IsSch1Error = true;
                }

                if (CheckScheduleDateTime(schVm.ScheduleRecordRange2StartHour, schVm.ScheduleRecordRange2StartMinute, schVm.ScheduleRecordRange2EndHour, schVm.ScheduleRecordRange2EndMinute)) {
                    schVm.IsSch2Error = false;
                } else {
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Schedule 2 invalid.");
                    result = false;
                    schVm.IsSch2Error = true;
                }

                if (CheckScheduleDateTime(schVm.ScheduleRecordRange3StartHour, schVm.ScheduleRecordRange3StartMinute, schVm.ScheduleRecordRange3EndHour, schVm.ScheduleRecordRange3EndMinute)) {
                    schVm.IsSch3Error = false;
                } else {
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Schedule 3 invalid.");
                    result = false;
                    schVm.IsSch3Error = true;
                }

                if (CheckScheduleDateTime(schVm.EventRecordRange1StartHour, schVm.EventRecordRange1StartMinute, schVm.EventRecordRange1EndHour, schVm.EventRecordRange1EndMinute)) {
                    schVm.IsEve1Error = false;
                } else {
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Event 1 invalid.");
                    result = false;
                    schVm.IsEve1Error = true;
                }

                if (CheckScheduleDateTime(schVm.EventRecordRange2StartHour, schVm.EventRecordRange2StartMinute, schVm.EventRecordRange2EndHour, schVm.EventRecordRange2EndMinute)) {
                    schVm.IsEve2Error = false;
                } else {
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Event 2 invalid.");
                    result = false;
                    schVm.IsEve2Error = true;
                }

                if (CheckScheduleDateTime(schVm.EventRecordRange3StartHour, schVm.EventRecordRange3StartMinute, schVm.EventRecordRange3EndHour, schVm.EventRecordRange3EndMinute)) {
                    schVm.IsEve3Error = false;
                } else {
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Event 3 invalid.");
                    result = false;
                    schVm.IsEve3Error = true;
                }
            }

            // Overlap is tested only on well-formed ranges, because CheckOverlap relies on each
            // range being either fully set or fully unset (-1) with its start before its end. When
            // a range is malformed, only its own flag is raised and no overlap flags are added.
            if (result) {
                result = CheckOverlap(schVm);
            }

            APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Result = " + result.ToString());
            return result;
        }

        /// <summary>
        /// Validates one range given in hours and minutes by comparing totals in minutes. A used
        /// range must end strictly after it starts on the same day, with both ends at most 24*60 =
        /// 1440, so 24:00 is accepted as an end. For example, 8:30 to 17:00 gives 510 and 1020 and
        /// passes. 22:00 to 2:00 gives 1320 and 120 and fails, because a range cannot cross
        /// midnight.
        /// </summary>
        private static bool CheckScheduleDateTime(int startHour, int startMin, int endHour, int endMin) {
            bool result = true;

            // All four fields at -1 means the range is unused, which is valid.
            if (startHour == -1 && startMin == -1 && endHour == -1 && endMin == -1) {
                result = true;
            } else if (startHour == -1 || startMin == -1 || endHour == -1 || endMin == -1) {
                result = false;
            } else if (startHour * 60 + startMin == endHour * 60 + endMin) {
                result = false;
            } else if(endHour * 60 + endMin - (startHour * 60 + startMin) >= 0 ) {
                if (startHour * 60 + startMin <= 24*60
                    && endHour * 60 + endMin <= 24*60) {
                    result = true;
                } else {
                    result = false;
                }
            } else {
                // The end is earlier than the start.
                result = false;
            }
            
            return result;
        }

        /// <summary>
        /// Returns false and flags both ranges of the first overlapping pair found. Returns true
        /// when no pair conflicts or when the view model is null. Unused ranges are stored as -1
        /// and never conflict: they are skipped as the outer range, and as an inner range -1 lies
        /// below any set start, so it is never strictly inside another range.
        /// </summary>
        public static bool CheckOverlap(ScheduleViewModel schVm) {
            if(schVm != null) {
                // スケジュールとイベントの各開始・終了時刻の情報を分ける(NX系列では6要素のスケジュール)
                List<int> listStartTime = new List<int>();
                // Both lists are filled in the fixed order schedule 1-3 then event 1-3, so index n
                // in either list refers to the same range and is also the index setErrorFlag
                // expects.
                List<int> listEndTime = new List<int>();
                // Whether a range is unset is decided from its hour alone; a set time becomes
                // hour*60+minute, e.g. 13:45 becomes 825.
                if (schVm.ScheduleRecordRange1StartHour == -1) {
                    listStartTime.Add(-1);
                } else {
                    listStartTime.Add(schVm.ScheduleRecordRange1StartHour * 60 + schVm.ScheduleRecordRange1StartMinute);
                }
                if (schVm.ScheduleRecordRange1EndHour == -1) {
                    listEndTime.Add(-1);
                } else {
                    listEndTime.Add(schVm.ScheduleRecordRange1EndHour * 60 + schVm.ScheduleRecordRange1EndMinute);
                }

                if (schVm.ScheduleRecordRange2StartHour == -1) {
                    listStartTime.Add(-1);
                } else {
                    listStartTime.Add(schVm.ScheduleRecordRange2StartHour * 60 + schVm.ScheduleRecordRange2StartMinute);
                }
                if (schVm.ScheduleRecordRange2EndHour == -1) {
                    listEndTime.Add(-1);
                } else {
                    listEndTime.Add(schVm.ScheduleRecordRange2EndHour * 60 + schVm.ScheduleRecordRange2EndMinute);
                }

                if (schVm.ScheduleRecordRange3StartHour == -1) {

                    listStartTime.Add(-1);
                } else {
                    listStartTime.Add(schVm.ScheduleRecordRange3StartHour * 60 + schVm.ScheduleRecordRange3StartMinute);
                }
                if (schVm.ScheduleRecordRange3EndHour == -1) {
                    listEndTime.Add(-1);
                } else {
                    listEndTime.Add(schVm.ScheduleRecordRange3EndHour * 60 + schVm.ScheduleRecordRange3EndMinute);
                }

                if (schVm.EventRecordRange1StartHour == -1) {
                    listStartTime.Add(-1);
                } else {
                    listStartTime.Add(schVm.EventRecordRange1StartHour * 60 + schVm.EventRecordRange1StartMinute);
                }
                if (schVm.EventRecordRange1EndHour == -1) {
                    listEndTime.Add(-1);
                } else {
                    listEndTime.Add(schVm.EventRecordRange1EndHour * 60 + schVm.EventRecordRange1EndMinute);
                }

                if (schVm.EventRecordRange2StartHour == -1) {
                    listStartTime.Add(-1);
                } else {
                    listStartTime.Add(schVm.EventRecordRange2StartHour * 60 + schVm.EventRecordRange2StartMinute);
                }
                if (schVm.EventRecordRange2EndHour == -1) {
                    listEndTime.Add(-1);
                } else {
                    listEndTime.Add(schVm.EventRecordRange2EndHour * 60 + schVm.EventRecordRange2EndMinute);
                }

                if (schVm.EventRecordRange3StartHour == -1) {
                    listStartTime.Add(-1);
                } else {
                    listStartTime.Add(schVm.EventRecordRange3StartHour * 60 + schVm.EventRecordRange3StartMinute);
                }
                if (schVm.EventRecordRange3EndHour == -1) {
                    listEndTime.Add(-1);
                } else {
                    listEndTime.Add(schVm.EventRecordRange3EndHour * 60 + schVm.EventRecordRange3EndMinute);
                }

                // On NX series all six ranges share one pool, so a schedule range may not overlap
                // an event range. Otherwise schedule ranges and event ranges are checked only
                // within their own group of three.
                if (schVm.IsNXSeries) {
                    for (int n = 0; n < listStartTime.Count; n++) {
                        var temporarilyStartTime = listStartTime[n];
                        var temporarilyEndTime = listEndTime[n];

                        // An unused outer range is skipped; as an inner range it is still compared
                        // but cannot match.
                        if (listStartTime[n] == -1) {
                            continue;
                        }

                        for (int m = 0; m < listStartTime.Count; m++) {
                            if(n != m) {
                                // Another range's start strictly inside this one is an overlap.
                                // Touching ranges pass: 8:00-12:00 (480-720) against 12:00-15:00
                                // (720-900) fails both strict tests and has differing starts and
                                // ends. Every ordered pair is visited, so a range lying wholly
                                // inside another is caught when the outer one is n. For example,
                                // 9:00-10:00 inside 8:00-12:00 is found when n is the 8:00-12:00
                                // range.
                                if (temporarilyStartTime < listStartTime[m] && listStartTime[m] < temporarilyEndTime) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap(StartTime) invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    // Returning at the first conflict means only this pair is
                                    // flagged, even if other ranges also overlap.
                                    return false;
                                }

                                // Another range's end strictly inside this one catches a range
                                // that starts earlier and runs into this one.
                                if (temporarilyStartTime < listEndTime[m] && listEndTime[m] < temporarilyEndTime) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap(EndTime) invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    return false;

                                }

                                // Identical starts or identical ends are also conflicts; these
                                // cover ranges that coincide exactly, such as two copies of
                                // 8:00-12:00, which the strict tests above miss.
                                if (temporarilyStartTime == listStartTime[m] || temporarilyEndTime == listEndTime[m]) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    return false;
                                }
                            }
                        }
                    }
                } else {
                    // Indices 0 to 2 are the schedule ranges.
                    for (int n = 0; n < 3; n++) {
                        var temporarilyStartTime = listStartTime[n];
                        var temporarilyEndTime = listEndTime[n];

                        if (listStartTime[n] == -1) {
                            continue;
                        }

                        for (int m = 0; m < 3; m++) {
                            if (n != m) {
                                if (temporarilyStartTime < listStartTime[m] && listStartTime[m] < temporarilyEndTime) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap(StartTime) invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    return false;
                                }

                                if (temporarilyStartTime < listEndTime[m] && listEndTime[m] < temporarilyEndTime) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap(EndTime) invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    return false;

                                }

                                if (temporarilyStartTime == listStartTime[m] || temporarilyEndTime == listEndTime[m]) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    return false;
                                }
                            }
                        }
                    }

                    // Indices 3 to 5 are the event ranges. This pass is reached only when no
                    // schedule pair conflicted, since a conflict returns at once.
                    for (int n = 3; n < 6; n++) {
                        var temporarilyStartTime = listStartTime[n];
                        var temporarilyEndTime = listEndTime[n];

                        if (listStartTime[n] == -1) {
                            continue;
                        }

                        for (int m = 3; m < 6; m++) {
                            if (n != m) {
                                if (temporarilyStartTime < listStartTime[m] && listStartTime[m] < temporarilyEndTime) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap(StartTime) invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    return false;
                                }

                                if (temporarilyStartTime < listEndTime[m] && listEndTime[m] < temporarilyEndTime) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap(EndTime) invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    return false;

                                }

                                if (temporarilyStartTime == listStartTime[m] || temporarilyEndTime == listEndTime[m]) {
                                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.ACCESS, "Overlap invalid.");
                                    setErrorFlag(n, schVm);
                                    setErrorFlag(m, schVm);
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Maps a range index from CheckOverlap's lists to that range's error flag and sets it; any
        /// index outside 0 to 5 changes nothing. It only raises flags and leaves clearing to
        /// CheckSchedule's per-range pass.
        /// </summary>
        private static void setErrorFlag(int value, ScheduleViewModel schVm) {
            switch (value) {
                case 0:
                    schVm.IsSch1Error = true;
                    break;
                case 1:
                    schVm.IsSch2Error = true;
                    break;
                case 2:
                    schVm.IsSch3Error = true;
                    break;
                case 3:
                    schVm.IsEve1Error = true;
                    break;
                case 4:
                    schVm.IsEve2Error = true;
                    break;
                case 5:
                    schVm.IsEve3Error = true;
                    break;
                default:
                    break;
            }
        }
    }
}
