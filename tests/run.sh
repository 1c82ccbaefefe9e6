#!/bin/bash
# Starts the site as the README does, loads tests/data.sql and checks the page over HTTP
export LC_ALL=C
cd "$(dirname "$0")/.."
mkdir -p src/db_pos/logs
src/db_pos/start.sh > src/db_pos/logs/site.log 2>&1 &
trap "kill $!" EXIT
url=http://127.0.0.1:8080/Inventory/StockCountAdjustment.aspx
for i in $(seq 300); do curl -sf "$url" > /dev/null && break; sleep 1; done
mariadb < tests/data.sql
passed=0
failed=0
result() { if [ $? = 0 ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
has() { grep -qF -- "$1" <<< "$page"; }
count() { grep -cF -- "$1" <<< "$page"; }
field() { sed -n "s/.*id=\"$1\" value=\"\([^\"]*\)\".*/\1/p" <<< "$page"; }
open() { page=$(curl -s "$url?$1"); }

open "StaffID=1&StaffRoleID=1&LangID=2"
has '<script type="text/javascript"> require_var = {"staffId":"1","staffRole":"1","langId":"2","dbShopId":1,"docStatus":0}</script>' \
    && has '"lbl_1_1">Stock Count Adjustment<' && has '"lbl_2_2">Last Count Date<' && has '"lbl_3_4">To<' && has '"lbl_4_7">Unit<' \
    && [ $(count 'selected="selected" value="1">Main Inventory<') = 2 ] && [ $(count 'value="3">Bar<') = 2 ] \
    && has 'selected="selected" value="1">1<' && has "selected=\"selected\" value=\"$(date -d "$(date +%Y-%m-01) +1 month -1 day" +%-d)\">" \
    && [ $(count 'value="31">31<') = 2 ] && [ $(count 'value="1">January<') = 2 ] && [ $(count "selected=\"selected\" value=\"$(date +%-m)\">$(date +%B)<") = 2 ] \
    && [ $(count "selected=\"selected\" value=\"$(date +%Y)\">$(date +%Y)<") = 2 ] && has "value=\"$(date '+%A, %B %-d, %Y')\" name=\"txtLastCountDate\""
result "opens in English with the role's inventories, the date lists and today"
state=(--data-urlencode "__VIEWSTATE=$(field __VIEWSTATE)" --data-urlencode "__EVENTVALIDATION=$(field __EVENTVALIDATION)")

open "StaffID=1&StaffRoleID=1&LangID=1"
has '"lbl_1_1">ปรับยอดตรวจนับสต็อก<' && has '"lbl_4_4">ยอดคงเหลือ<' && has " $(($(date +%Y) + 543))\" name=\"txtLastCountDate\""
result "opens in Thai with a Buddhist year"

open "StaffID=1&StaffRoleID=1"
[ "$page" = '<script type="text/javascript">window.close();</script>' ]
result "refuses without LangID"

open "StaffID=%3C1%3E&StaffRoleID=1&LangID=2"
has '"staffId":"\u003c1\u003e"'
result "encodes the parameters in require_var"

open "StaffID=1&StaffRoleID=2&LangID=2"
[ $(count '<option selected="selected" value="1">Main Inventory<') = 2 ] && ! has Kitchen
result "a role without inventories gets DBShopID's"

rm -rf src/db_pos/wwwroot/LogFiles
open "StaffID=1&StaffRoleID=1&LangID=9"
has '"langId":"9"' && grep -q ArgumentNullException src/db_pos/wwwroot/LogFiles/*
result "an unknown language opens and logs the exception"

download() { page=$(curl -si "$url?StaffID=1&StaffRoleID=1&LangID=2" "${state[@]}" -d "ddlInv=$1&ExportStockExcel=Export"); }
header=No.,Code,Material,Stock\ On\ Hand,Counted,Difference,Unit
download 2
has 'attachment; filename=Stock Count Adjustment.csv' && [ "$(sed '1,/^\r$/d' <<< "$page")" = "$header
1,M01,Flour,5.00,7.00,2.00,kg
2,M02,Sugar,\"1,200.00\",\"1,500.00\",300.00,kg
3,M03,Salt,2.00,0.00,0.00,kg" ]
result "exports an open adjustment counted from this month's approved sheets"

download 3
[ "$(sed '1,/^\r$/d' <<< "$page")" = "$header
1,M01,Flour,5.00,8.00,3.00,kg" ]
result "exports an approved adjustment as it stands"

download 1
[ "$(sed '1,/^\r$/d' <<< "$page")" = "$header
1,M01,Flour,2.50,0,0,kg" ]
result "exports this month's approved movements without an adjustment"

echo "$passed passed, $failed failed"
[ $failed = 0 ] || { tail -n 20 src/db_pos/logs/*.log; exit 1; }
