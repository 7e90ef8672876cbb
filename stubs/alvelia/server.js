// Stands in for the AlveLia shipping SOAP service (https://my.alvelia.us/MyMABookingWebService/AlveLiaServices.asmx,
// the site's MainWebsite.AlveLia.AlveLiaServices proxy, pointed here by Web.config's applicationSettings) on
// 127.0.0.1:ALVELIA_PORT (8092). It answers the one operation the site calls, iZalvelor_GetShipmentTrackingDetails,
// from the shipments kept in ALVELIA_DIR (run/alvelia) as <tracking number>.json:
//   {"shipment": {"ShipperCountry": ..., "CosigneeCountry": ..., "ShipmentDate": ..., "ArrivalDate": ...,
//                 "MajorShipmentStatusId": ..., "MajorShipmentStatus": ..., "MinorShipmentStatus": ...},
//    "events": [{"Date": ..., "Location": ..., "Activity": ...}, ...]}
// as a DataSet (Table: the shipment, Table1: its events). An unknown number gets a SOAP fault.
'use strict';
const http = require('http');
const fs = require('fs');
const path = require('path');

const PORT = Number(process.env.ALVELIA_PORT || 8092);
const DIR = path.resolve(process.env.ALVELIA_DIR || path.join(__dirname, '..', '..', 'run', 'alvelia'));
fs.mkdirSync(DIR, { recursive: true });

const esc = s => String(s ?? '').replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;');
const tag = s => String(s).replace(/[^A-Za-z0-9_]/g, '_');

// One DataTable's schema element and its rows (the diffgram form .NET's DataSet reads).
function table(name, rows) {
  const cols = [...new Set(rows.flatMap(r => Object.keys(r)))].map(tag);
  const schema = `<xs:element name="${name}"><xs:complexType><xs:sequence>` +
    cols.map(c => `<xs:element name="${c}" type="xs:string" minOccurs="0"/>`).join('') + '</xs:sequence></xs:complexType></xs:element>';
  const data = rows.map((r, i) => `<${name} diffgr:id="${name}${i + 1}" msdata:rowOrder="${i}">` +
    Object.entries(r).map(([k, v]) => `<${tag(k)}>${esc(v)}</${tag(k)}>`).join('') + `</${name}>`).join('');
  return { schema, data };
}

function envelope(body) {
  return '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/" ' +
    'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema"><soap:Body>' + body + '</soap:Body></soap:Envelope>';
}

http.createServer((req, res) => {
  let body = '';
  req.on('data', c => body += c);
  req.on('end', () => {
    const op = /iZalvelor_GetShipmentTrackingDetails/.test((req.headers.soapaction || '') + body);
    const no = (body.match(/<trackDiamondNo>([^<]*)<\/trackDiamondNo>/) || [])[1] || '';
    const file = path.join(DIR, path.basename(no) + '.json');
    console.log(new Date().toISOString(), req.method, req.url, op ? 'tracking ' + no : 'unknown operation');
    res.setHeader('Content-Type', 'text/xml; charset=utf-8');
    if (!op || !no || !fs.existsSync(file)) {
      res.statusCode = 500;
      return res.end(envelope(`<soap:Fault><faultcode>soap:Client</faultcode><faultstring>${op ? 'No shipment ' + esc(no) : 'Unknown operation'}</faultstring></soap:Fault>`));
    }
    const s = JSON.parse(fs.readFileSync(file, 'utf8'));
    const t0 = table('Table', [s.shipment || {}]), t1 = table('Table1', s.events || []);
    res.end(envelope('<iZalvelor_GetShipmentTrackingDetailsResponse xmlns="http://tempuri.org/"><iZalvelor_GetShipmentTrackingDetailsResult>' +
      '<xs:schema id="NewDataSet" xmlns="" xmlns:xs="http://www.w3.org/2001/XMLSchema" xmlns:msdata="urn:schemas-microsoft-com:xml-msdata">' +
      '<xs:element name="NewDataSet" msdata:IsDataSet="true"><xs:complexType><xs:choice minOccurs="0" maxOccurs="unbounded">' +
      t0.schema + t1.schema + '</xs:choice></xs:complexType></xs:element></xs:schema>' +
      '<diffgr:diffgram xmlns:msdata="urn:schemas-microsoft-com:xml-msdata" xmlns:diffgr="urn:schemas-microsoft-com:xml-diffgram-v1">' +
      '<NewDataSet xmlns="">' + t0.data + t1.data + '</NewDataSet></diffgr:diffgram>' +
      '</iZalvelor_GetShipmentTrackingDetailsResult></iZalvelor_GetShipmentTrackingDetailsResponse>'));
  });
}).listen(PORT, '127.0.0.1', () => console.log(`AlveLia stand-in on 127.0.0.1:${PORT}, shipments in ${DIR}`));
